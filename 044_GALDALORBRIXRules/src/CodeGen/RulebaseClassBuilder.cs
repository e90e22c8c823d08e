using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;

using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.CodeGen
{
    /// <summary>
    /// Abstract base class for all BRIX RulebaseClass builders
    /// </summary>
    public abstract class RulebaseClassBuilder
    {
        /// <summary>
        /// This is a contant that holds the name of the RTS field that is defined in all BRIX generated assemblies.
        /// </summary>
        public const string RuntimeServicesFieldName = "__rts__";

        /// <summary>
        /// This is a constant that defines the name of the property that maps to value of the field defined by RuntimeServicesFieldName.
        /// </summary>
        public const string RuntimeServicesPropertyName = "RuntimeServices";

        public abstract void Complete(CodeGenContext cgContext);

        protected abstract void DefineProperty(CodeGenContext cgContext, string propertyName,
            CodeGenType propertyType, FieldAttributes propertyAttributes, string propertyDescription);
        internal abstract RuleMethodBuilder DefineRuleMethod(CodeGenContext cgContext, string methodName,
            FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist);
        internal abstract RuleMethodBuilder DefineFunctionMethod(CodeGenContext cgContext, string methodName,
            FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist);

        internal abstract Typelist BuildArglist(CodeGenContext cgContext, NamedConsequent cons);
        internal abstract Typelist BuildBackmethodArglist(CodeGenContext cgContext, NamedConsequent cons);

        internal abstract void EmitConsequentMethodBody(CodeGenContext cgContext, NamedConsequent cons,
            RuleMethodBuilder frontMethod, FunctionalObject rule);
        internal abstract void EmitConsequentFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons,
            RuleMethodBuilder frontMethod, List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods);

        internal abstract void EmitFunctionMethodBody(CodeGenContext cgContext, NamedConsequent cons,
            RuleMethodBuilder frontMethod, FunctionalObject rule);
        internal abstract void EmitFunctionFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons,
            RuleMethodBuilder frontMethod, List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods);

        internal abstract CodeGenType GetCodeGenType(Type t);


        #region Constructor

        protected RulebaseClassBuilder(TypeBindingScheme typeBindingScheme)
        {
            _typeBindingScheme = typeBindingScheme;
            _scope = new Scope(typeBindingScheme, null, null);
        }
        #endregion


        #region Public_Members
        public RulebaseManager RulebaseManager
        {
            get { return _rulebaseManager; }
            internal set { _rulebaseManager = value; }
        }

        /// <summary>
        /// This method generates the basic Rulebase class members as well as creating the
        /// ConsequentMethods that are defined by the rulebase.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="rulebase"></param>
        public void GenerateMembers(CodeGenContext cgContext, Rulebase rulebase)
        {
            BuildRulebaseVariables(cgContext, rulebase);


            // Go get the collection of consequents that our rulebase defines.  Note that
            // these consequents will be duplicated if there is more than one rule for the
            // consequent.  The filtering by mangledName removes the duplicates.
            ICollection<string> nameList = rulebase.MangledPredicateNames;
            foreach (string mangledName in nameList)
            {
                // Make sure that we don't redefine ConsequentMethods to methods that already exist
                // in our store.  This can happen if the current rulebase IMPORT/INHERITS from other
                // rulebases, because all visible consequents will appear in the "consequent gathering"
                // loop above.
                if (!cgContext.Methods.ContainsKey(mangledName))
                {
                    NamedConsequent cons = _GetConsequentForMangledName(rulebase, mangledName);

                    // Define the front method.
                    RuleMethodBuilder frontMethod = DefineConsequentMethod(cgContext, cons, rulebase);

                    cgContext.AddMethod(mangledName, frontMethod);
                }
            }

        }

        #region Generate_when_building_RulebaseManager
        /// <summary>
        /// This function emits the code that generates the code that generates
        /// the Rulebase object to rule association.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="rulebaseManager"></param>
        public void Generate(CodeGenContext cgContext, RulebaseManager rulebaseManager)
        {
            // Go get the collection of consequents that our rulebase defines.  Note that
            // these consequents will be duplicated if there is more than one rule for the
            //// consequent.  The filtering by mangledName removes the duplicates.
            ICollection<string> nameList = rulebaseManager.MangledPredicateNames;
            foreach (string mangledName in nameList)
            {
                List<FunctionalObject> rules = rulebaseManager.FindRulesByMangledName(mangledName);

                // First, because there might be more than one rule defining a BRIX
                // consequent, we may get the rules in any old order from RulebaseManager.
                // Sort the rules so that, within the same revision, higher priority rules come first.
                rules.Sort((r1, r2) => (r1.RevisionId == r2.RevisionId) ? ((r1.Priority < r2.Priority) ? 1 : ((r1.Priority == r2.Priority) ? 0 : -1)) : Comparer.Default.Compare(r1.RevisionId, r2.RevisionId));

                // Now go get the consequent signature for rule to define the consequent method.
                // All the rules that match a mangled name should have the same consequent
                // signature, but we need to pick one.
                NamedConsequent cons = rules[0].Consequent;

                // Build the name that we will store the method under in CGContext.
                string methodName = mangledName;

                // Now go find the method for the consequent.  Note that we should exist in cgContext.
                RuleMethodBuilder frontMethod = cgContext.Methods[methodName];

                // A single rule gets its body emitted straight into the front method; no back
                // methods or back method list are recorded for it.
                if (rules.Count == 1)
                {
                    FunctionalObject rule = rules[0];
                    try
                    {
                        // Define the 'executed' flag for the rule and define it as a public property.
                        string flagName = GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name);
                        DefineProperty(cgContext, flagName, cgContext.GetCodeGenType("bool"), FieldAttributes.Public,
                            "Execution flag for rule " + rule.Name);

                        // Last, emit the method body for the rule.
                        if (rule is Function)
                        {
                            EmitFunctionMethodBody(cgContext, cons, frontMethod, rule);
                        }
                        else
                        {
                            EmitConsequentMethodBody(cgContext, cons, frontMethod, rule);
                        }
                    }
                    catch (Exception e)
                    {
                        string msg = "Error during code generation for rule " + rules[0].Name + " in rulebase " + rules[0].Rulebase.DisplayName + ". " + e.Message;
                        // The single-rule path wraps failures in RuleException, while the
                        // multi-rule path and the Rulebase overload use ApplicationException;
                        // callers catching one type will not see the other.
                        throw new RuleException(msg, e);
                    }
                }
                else
                {
                    // If there are more than one rule, then we have to create a set of "backmethods", one for each rule.
                    // and define the front method to call them in order.
                    int backMethodNo = 1;
                    List<RuleMethodBuilder> backMethods = new List<RuleMethodBuilder>();

                    // Generate a method for each of the rules in the set.
                    foreach (FunctionalObject rule in rules)
                    {
                        // The back method is defined before the try block, so a failure while
                        // defining it escapes without the rule and rulebase message.
                        RuleMethodBuilder backMethod = DefineConsequentBackMethod(cgContext, rule, backMethodNo);
                        backMethods.Add(backMethod);
                        try
                        {
                            // Define the 'executed' flag for the rule and define it as a public property.
                            string flagName = GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name);
                            DefineProperty(cgContext, flagName, cgContext.GetCodeGenType("bool"), FieldAttributes.Public,
                                "Execution flag for rule " + rule.Name);

                            EmitConsequentMethodBody(cgContext, rule.Consequent, backMethod, rule);
                        }
                        catch (Exception e)
                        {
                            string msg = "Error during code generation for rule " + rule.Name + " in rulebase " + rule.Rulebase.DisplayName + ". " + e.Message;
                            throw new ApplicationException(msg, e);
                        }

                        ++backMethodNo;
                    }

                    // And finish by emitting the front method.
                    if (cons.IsFunctionDef)
                    {
                        EmitFunctionFrontMethodBody(cgContext, cons, frontMethod, rules, backMethods);
                    }
                    else
                    {
                        EmitConsequentFrontMethodBody(cgContext, cons, frontMethod, rules, backMethods);
                    }

                    // Last, record our list of back methods in CGContext.
                    cgContext.AddBackMethodList(mangledName, backMethods);
                }
            }
        }
        #endregion

        #region Generate_when_building_Rulebase
        /// <summary>
        /// This function emits the code that generates the code that generates the Rulebase body.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="rulebase"></param>
        public void Generate(CodeGenContext cgContext, Rulebase rulebase)
        {
            ICollection<string> nameList = rulebase.MangledPredicateNames;
            foreach (string mangledName in nameList)
            {
                // Unlike the RulebaseManager overload, this path does not sort the rules, so back
                // methods run in the order the rulebase returns them.
                NamedConsequent cons = rulebase.GetNamedConsequent(mangledName);

                // Build the name that we will store the method under in CGContext.
                string methodKeyName = mangledName;

                // Throws if GenerateMembers has not registered this mangled name; in that method
                // names already present were skipped, so an imported consequent resolves to the
                // method defined first.
                RuleMethodBuilder frontMethod = cgContext.Methods[methodKeyName];

                List<FunctionalObject> rules = rulebase.GetRules(mangledName);

                if (rules.Count == 1)
                {
                    FunctionalObject rule = rules[0];
                    try
                    {
                        // Define the 'executed' flag for the rule and define it as a public property.
                        string flagName = GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name);
                        DefineProperty(cgContext, flagName, cgContext.GetCodeGenType("bool"), FieldAttributes.Public,
                            "Execution flag for rule " + rule.Name);

                        if (rule is Function)
                        {
                            EmitFunctionMethodBody(cgContext, cons, frontMethod, rule);
                        }
                        else
                        {
                            EmitConsequentMethodBody(cgContext, cons, frontMethod, rule);
                        }
                    }
                    catch (Exception e)
                    {
                        string msg = "Error during code generation for rule " + rule.Name + " in rulebase " + rulebase.DisplayName + ". " + e.Message;
                        throw new ApplicationException(msg, e);
                    }
                }
                else
                {
                    // If there are more than one rule, then we have to create a set of "backmethods"
                    // and define the front method to call them in order.

                    // Start out back method numbers at 1.
                    int backMethodNo = 1;
                    List<RuleMethodBuilder> backMethods = new List<RuleMethodBuilder>();

                    // Generate a method for each of the rules in the set.
                    foreach (FunctionalObject rule in rules)
                    {
                        // Define the 'executed' flag for the rule and define it as a public property.
                        string flagName = GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name);
                        // Here the flag property and back method are defined outside the try
                        // block, so errors from them are not wrapped with the rule name.
                        DefineProperty(cgContext, flagName, cgContext.GetCodeGenType("bool"), FieldAttributes.Public,
                            "Execution flag for rule " + rule.Name);

                        RuleMethodBuilder backMethod = DefineConsequentBackMethod(cgContext, rule, backMethodNo);
                        backMethods.Add(backMethod);
                        try
                        {
                            EmitConsequentMethodBody(cgContext, rule.Consequent, backMethod, rule);
                        }
                        catch (Exception e)
                        {
                            string msg = "Error during code generation for rule " + rule.Name + " in rulebase " + rulebase.DisplayName + ". " + e.Message;
                            throw new ApplicationException(msg, e);
                        }

                        ++backMethodNo;
                    }


                    // And finish by emitting the front method.
                    if (cons.IsFunctionDef)
                    {
                        EmitFunctionFrontMethodBody(cgContext, cons, frontMethod, rules, backMethods);
                    }
                    else
                    {
                        EmitConsequentFrontMethodBody(cgContext, cons, frontMethod, rules, backMethods);
                    }

                    cgContext.AddBackMethodList(methodKeyName, backMethods);
                }
            }
        }
        #endregion


        #endregion


        #region protected_Members

        /// <summary>
        /// Scope is built once in the constructor with the type binding scheme and no parent, and
        /// is shared by every generation pass of this builder.
        /// </summary>
        protected IScope Scope
        {
            get { return _scope; }
        }

        /// <summary>
        /// Builds the Rulebase Level  Variables from the Rulebase.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="rulebase"></param>
        protected void BuildRulebaseVariables(CodeGenContext cgContext, Rulebase rulebase)
        {
            ICollection<Vardec> vardecs = rulebase.Variables;
            foreach (Vardec vardec in vardecs)
            {
                // The type is resolved for every variable, including ones skipped below as already
                // used, so an unknown type name fails even for a duplicate.
                CodeGenType codeGenType = cgContext.GetCodeGenType(vardec.VarTypeName);

                // DONT repeatedly add the same variable, which could happen in
                // the consequent case because we add the variables of the
                // importing rulebases as well as our own

                // Next test added. Also, because a query
                // can reference different rulebases, a rulebase may already have been
                // instantiated within a context - variable definitions would be a repeat.

                if (cgContext.VariableIsUsed(vardec.VarName) == false)
                {
                    // Only the IsPublic flag is honoured; every other variable becomes a private
                    // property.
                    FieldAttributes faSettings = vardec.IsPublic ? FieldAttributes.Public : FieldAttributes.Private;

                    DefineProperty(cgContext, vardec.VarName,
                        codeGenType, faSettings, vardec.Comment);

                    // Recording the variable after defining it is what stops later rulebases in
                    // the same context from defining the property again.
                    cgContext.AddVariable(vardec);
                }
            }
        }
        // Changed to internal to allow access by CodeGenNonStatic.
        /// <summary>
        /// Defines a BRIX consequent as method.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="cons"></param>
        /// <param name="rulebase">
        /// If the consequent is being defined by a rulebase, we need to set the OriginatingRulebase property
        /// on the RuleMethodBuilder that we will be building to make sure that any nested variables will get
        /// some additional scope to help disambiguate them.  This is necessary because we cannot use the
        /// rulename.varname syntax to write access a variable.
        /// 
        /// This parameter will be null when defining RuleBase Consequent, this indictating that the
        /// OriginatingRulebase property on the RuleMethodBuilder should not be set.
        /// </param>
        /// <returns></returns>
        internal RuleMethodBuilder DefineConsequentMethod(CodeGenContext cgContext, NamedConsequent cons, Rulebase rulebase)
        {

            Typelist arglist = BuildArglist(cgContext, cons);
            string methodName = cons.Name;

            // Make sure we define the ConsequentMethod to use the correct MethodAttributes per the definition of the consequent,
            // i.e. if the consequent has been defined as PUBLIC, use MethodAttributes.Public.
            MethodAttributes methodAttribs = cons.IsPublic ? MethodAttributes.Public : MethodAttributes.Private;
            // In the event that we are dealing with an inlined rule test rulebase, it is not
            // illegal to have a RuleBase consequent without an associated FunctionalObject/rule.
            // Buidling the RuleMethodBuilder will remain that way if we cannot ascertain the
            // FunctionalObject.

            // find the associated rule, being careful in cae we are in inlined rule test mode
            FunctionalObject associatedRule = null;
            // The builder's own RulebaseManager is preferred; the global rule engine's manager is
            // only a fallback when none was set.
            RulebaseManager rbM=null;
            if (_rulebaseManager != null)
            {
                rbM = _rulebaseManager;
            }
            else if(RuleServiceManager.Services.RuleEngine!= null) 
            {
                rbM= RuleServiceManager.Services.RuleEngine.RulebaseManager ;
            }
            if(rbM!=null)
            {
                List<FunctionalObject> associatedRuleS = rbM.FindRulesByMangledName(cons.MangledName);
                // An associated rule is passed only when exactly one rule matches; with zero or
                // several rules the method is built with a null rule, which the inlined rule test
                // case relies on.
                if (associatedRuleS.Count == 1)
                {
                    associatedRule  = associatedRuleS[0];
                } 
            } 

            RuleMethodBuilder methodBuilder;
            if (cons.IsFunctionDef)
            {
                methodBuilder = DefineFunctionMethod(cgContext, methodName, associatedRule, cons, methodAttribs, arglist);
            }
            else
            {
                methodBuilder = DefineRuleMethod(cgContext, methodName, associatedRule, cons, methodAttribs, arglist);
            }

            // This is set even when rulebase is null, which clears any originating rulebase the
            // builder may hold.
            methodBuilder.OriginatingRulebase = rulebase;

            // Define the formal parameters for our method.
            int pos = 0;
            foreach (Vardec vardec in cons.Arguments)
            {
                // Parameters are defined at positions starting from 1, in the consequent's
                // argument order.
                methodBuilder.DefineParameter(cgContext, pos + 1, vardec);
                pos++;
            }

            return methodBuilder;
        }

        /// <summary>
        /// Build the name of the public field that is set if the rule for a consequent is exected.
        /// </summary>
        /// <param name="rulebaseName"></param>
        /// <param name="ruleName"></param>
        /// <returns></returns>
        public static string GetRuleExecutionFlagName(string rulebaseName, string ruleName)
        {
            return BRIXToken.MakeLegalToken(rulebaseName + "_" + ruleName + "_Executed"); 
        }

        /// <summary>
        /// Define a BRIX Consequent Back method.
        /// </summary>
        /// <param name="cgContext"></param>
        /// <param name="rule"></param>
        /// <param name="methodNo"></param>
        /// <returns></returns>
        internal RuleMethodBuilder DefineConsequentBackMethod(CodeGenContext cgContext, FunctionalObject rule, int methodNo)
        {
            NamedConsequent cons = rule.Consequent;

            // Get the method signature for this backmethod.  Note that we are passing the NamedConsequent
            // that defines the front method for our new back method.  Because, we are generating the arglist
            // based only on the consequent signature.  But the resulting RuleMethodBuilder will get a different
            // signature so that we can pass a single instance of FBResults rather than multiple instances.
            Typelist arglist = BuildArglist(cgContext, cons);

            // Because we generate multiple back methods for multiple rules, we need to dream up
            // a method name to use here.
            string methodName = cons.Name + "_Sub" + methodNo.ToString();

            // The back method must always be private
            MethodAttributes methodAttribs = MethodAttributes.Private;

            RuleMethodBuilder methodBuilder = DefineRuleMethod(cgContext, methodName, rule, cons, methodAttribs, arglist);

            // Unlike the front method, the originating rulebase is left unset when no rule is
            // given.
            if (rule != null)
            {
                methodBuilder.OriginatingRulebase = rule.Rulebase;
            }

            // Define the formal parameters for our method.
            int pos = 0;
            foreach (Vardec vardec in cons.Arguments)
            {
                methodBuilder.DefineParameter(cgContext, pos + 1, vardec);
                pos++;
            }

            return methodBuilder;
        }

        #endregion

        #region private_Members

        /// <summary>
        /// Assumes at least one rule exists for the mangled name; an empty list throws on the
        /// index.
        /// </summary>
        private NamedConsequent _GetConsequentForMangledName(Rulebase rulebase, string mangledName)
        {
            List<FunctionalObject> rules = rulebase.GetRules(mangledName);
            NamedConsequent cons = rules[0].Consequent;

            // Set the "comment" on our named consequent to a "Comment" that our TypeBindingScheme
            // knows how to write back out as a comment.  This means that any auto generated
            // XMLDoc elements will be annotated as well as the runtime q& static type comments.
            if (rules.Count == 1)
            {
                cons.Comment = rules[0].Description;
            }
            else
            {
                cons.Comment = "This consequent is defined by multiple rules. See description for each rule";
            }

            return cons;
        }

        private TypeBindingScheme _typeBindingScheme;
        private Scope _scope;

        private RulebaseManager _rulebaseManager;

        #endregion
    }
}
