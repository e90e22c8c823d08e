using GALDALOR.BRIX.Rules.CodeGen;
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml;
using System.Collections;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Builds a complete C# rulebase class file from templates: usings, fields, rule methods and
    /// back methods.
    /// </summary>
    public class ClassBuilderCSharp : RulebaseClassBuilder
    {
        internal ClassBuilderCSharp(CodeGenContextCSharp cgContext)
            : base(TypeBindingScheme.None)
        {
            this._rulebaseVariableBuilder = new StringBuilder();
            this._fileElement = cgContext.TemplateHandler.InstantiateTemplateElement("file");

            // Header fields take the current date and OS user name, so repeated runs on the same
            // input give different file text.
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "date", DateTime.Now.ToShortDateString());
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "username", Environment.UserName);
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "RulebaseDescription", cgContext.RulebaseDescription);
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "namespace", cgContext.Namespace);
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "RulebaseName", cgContext.ClassName);
            // The BaseClass placeholder is filled only for a non-empty base name. A null name
            // would still pass this test and emit " : ".
            if (cgContext.BaseClassName != "")
            {
                cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "BaseClass", " : " + cgContext.BaseClassName);
            }

            if (cgContext.IsComEnabled)
            {
                Guid clsId = cgContext.Clsid;
                // COM attributes need a CLSID. When COM is enabled but the GUID is empty, no
                // attributes are emitted rather than an all-zero GUID.
                if (clsId != Guid.Empty)
                {
                    string attribs = string.Format("\r\n\t[ComVisibleAttribute(true), GuidAttribute(\"{0}\"), ClassInterface(ClassInterfaceType.AutoDual)]", clsId);
                    cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "COMwrappingAttributes", attribs);
                }
            }

            StringBuilder usingBuilder = new StringBuilder();
            foreach (string namespaceName in cgContext.UsingNamespaces)
            {
                // System is skipped here, so the file template itself must already contain that
                // using.
                if (namespaceName != "System")
                {
                    usingBuilder.AppendLine("using " + namespaceName + ";");
                }
            }
            cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "usingNamespaces", usingBuilder.ToString());
        }

        /// <summary>
        /// Fills the template in a fixed order: fields, then methods, then back methods. The file
        /// is written only after every placeholder is filled.
        /// </summary>
        public override void Complete(CodeGenContext cgContext)
        {
            CodeGenContextCSharp _cgContext = cgContext as CodeGenContextCSharp;
            StringBuilder methodBuilder  = new StringBuilder();

            // Set the global variables
            _cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "GlobalVardecs", this._rulebaseVariableBuilder.ToString());
            
            // Complete the methods
            foreach (MethodBuilderCSharp csMethod in cgContext.Methods.Values)
            {
                // Each method renders itself into the shared builder, so the output order follows
                // the enumeration order of Methods.Values.
                csMethod.Complete(_cgContext, methodBuilder);
            }

            _cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "functions", methodBuilder.ToString());

            {
                StringBuilder backMethodBuilder = new StringBuilder();
                foreach (List<RuleMethodBuilder> backMethodGroup in cgContext.BackMethods.Values)
                {
                    foreach (MethodBuilderCSharp csMethod in backMethodGroup)
                    {
                        csMethod.Complete(_cgContext, backMethodBuilder);
                    }
                }
                _cgContext.TemplateHandler.ElementSubstitution(this._fileElement, "backmethods", backMethodBuilder.ToString());
                _cgContext.TemplateHandler.Write(this._fileElement, _cgContext.CodeWriter);
            }
        }

        protected override void DefineProperty(CodeGenContext cgContext, string name, CodeGenType propertyType,
            FieldAttributes propertyAttributes, string propertyDescription)
        {
            CodeGenContextCSharp cppContext = cgContext as CodeGenContextCSharp;

            // Private variables can be accessed only from same rulebase
            string visibility = propertyAttributes == FieldAttributes.Public ? "public" : "private";
            // Only the type name is passed, so array dimensions are not carried into this
            // declaration.
            Vardec var = new Vardec(name, propertyType.TypeName);
            this._BuildRulebaseVarDeclaration(cppContext, this._rulebaseVariableBuilder, visibility, var, cgContext.ClassName);

            this._rulebaseVariableBuilder.AppendLine();
        }

        internal override RuleMethodBuilder DefineRuleMethod(CodeGenContext cgContext,
            string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist)
        {
            CodeGenContextCSharp cppContext = cgContext as CodeGenContextCSharp;
            MethodBuilderCSharp method = new MethodBuilderCSharp(cppContext, methodName,
                rule, cons, methodAttribs, arglist);
            return method;
        }

        internal override RuleMethodBuilder DefineFunctionMethod(CodeGenContext cgContext,
            string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs,
            Typelist arglist)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Produces the argument type names in the enumeration order of cons.Arguments. That order
        /// must match the order in which the parameters are defined.
        /// </summary>
        internal override Typelist BuildArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            ICollection argVars = cons.Arguments;
            int npar = argVars.Count;

            string[] argList = new string[npar];
            int i = 0;
            foreach (Vardec var in argVars)
            {
                argList[i] = var.VarTypeName;
                i++;
            }

            GenericTypelist<string> arglist = new GenericTypelist<string>(argList);
            return arglist;
        }

        internal override Typelist BuildBackmethodArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            throw new NotImplementedException();
        }

        internal override void EmitConsequentMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod,
            FunctionalObject rule)
        {
            CodeGenContextCSharp cppContext = cgContext as CodeGenContextCSharp;
            MethodBuilderCSharp csMethod = frontMethod as MethodBuilderCSharp;
            // true selects the inner body template for a single rule's sub-method.
            csMethod.InstantiateBodyElement(cppContext, true);

            ICodeGenerator emitterCode = new ExpressionGeneratorCSharp();
            IEmitter el = new Emitter(emitterCode);

            // Run-time supervision of RULE argument access
            string inArgsString = "";
            string inArguments = "";
            int i = 0;
            foreach (Vardec dec in cons.InArgs)
            {
                if (i > 0)
                {
                    inArgsString += ", ";
                    inArguments += ", ";
                }
                inArgsString += "\"" + dec.VarName + "\"";
                inArguments += dec.VarName;
                i++;
            }
            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "InArgNames", inArgsString);
            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "InArguments", inArguments);


            string outArgsString = "";

            string outArguments = "";
            i = 0;
            foreach (Vardec dec in cons.OutArgs)
            {
                if (i > 0)
                {
                    outArgsString += ", ";
                    outArguments += ", ";
                }
                outArgsString += "\"" + dec.VarName + "\"";
                outArguments += dec.VarName;
                i++;
            }
            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "OutArgNames", outArgsString);
            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "OutArguments", outArguments);


            // ----------------------------------------------
            // Declarations
            StringBuilder vardecBuilder = new StringBuilder();
            foreach (Vardec var in rule.Variables)
            {
                // Only plain local variables are declared here. In and Out variables are method
                // parameters and already declared.
                if (var.Attributes == ParameterAttributes.None)
                {
                    vardecBuilder.AppendFormat("\t{0} {1};/* {2} */{3}", var.VarTypeName, var.VarName, var.Comment, Environment.NewLine);
                }
            }

            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "vardecs", vardecBuilder.ToString());

            // ----------------------------------------------
            // Variable initialization
            StringBuilder varinitBuilder = new StringBuilder();
            // Note that we do initialize local and out variables
            foreach (Vardec var in rule.Variables)
            {
                // Out variables are initialised only for generator version 2. There the caller
                // uses C# out, which requires every out parameter to be assigned before return.
                if (var.Attributes == ParameterAttributes.None || (var.Attributes == ParameterAttributes.Out && cppContext.GeneratorVersion == 2))
                {
                    varinitBuilder.AppendFormat("\t{0} = {1};{2}", var.VarName, _InitValue(var.VarTypeName, var), Environment.NewLine);
                }
            }
            // The rule's execution flag is set at entry, so it marks the rule as fired even if its
            // premise turns out false.
            varinitBuilder.AppendFormat("\t{0} = true;{1}", RulebaseClassBuilder.GetRuleExecutionFlagName(rule.Rulebase.Name, rule.Name), Environment.NewLine);

            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "varinits", varinitBuilder.ToString());

            // A fresh scope per rule, built on the rule's own scope, so that consequent arguments
            // added below do not leak into other rules.
            Scope ruleScope = new Scope(TypeBindingScheme.None, rule.Scope, null);
            ruleScope.UsingNamespaces.AddRange(cgContext.UsingNamespaces);
            ruleScope.CSharpMethods = cgContext.Methods;
            ruleScope.GeneratorVersion = cppContext.GeneratorVersion;

            // Define contributor variables of the rule as argumnts of the consequent
            foreach (Vardec vardec in cons.Arguments)
            {
                ruleScope.AddParameter(vardec.VarName, vardec.VarTypeName, vardec.Attributes);
            }

            // ----------------------------------------------
            // Preactions
            // ----------------------------------------------
            StringBuilder actionBuilder = new StringBuilder();
            foreach (Action action in rule.PreActions)
            {
                action.BuildCode(ruleScope, el, actionBuilder);
                actionBuilder.Append(";" + Environment.NewLine);
            }
            // Empty action lists leave their placeholders untouched, so the template's default
            // text stays in place.
            if (rule.PreActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "preactions", actionBuilder.ToString());
            }

            // ----------------------------------------------
            // True actions
            // ----------------------------------------------
            actionBuilder.Length = 0;
            foreach (Action action in rule.TrueActions)
            {
                action.BuildCode(ruleScope, el, actionBuilder);
                actionBuilder.Append(";" + Environment.NewLine);
            }
            if (rule.TrueActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "trueactions", actionBuilder.ToString());
            }

            // ----------------------------------------------
            // False actions
            // ----------------------------------------------
            actionBuilder.Length = 0;
            foreach (Action action in rule.FalseActions)
            {
                action.BuildCode(ruleScope, el, actionBuilder);
                actionBuilder.Append(";" + Environment.NewLine);
            }
            if (rule.FalseActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "falseactions", actionBuilder.ToString());
            }

            // ----------------------------------------------
            // Premise
            // ----------------------------------------------
            PredicateCompiler predComp = PredicateCompiler.NewCompiler(rule.Premise as Predicate);
            StringBuilder premiseBuilder = new StringBuilder();
            // Precalculated sub-expressions go to a separate slot that the template places before
            // the premise assignment.
            StringBuilder precalcBuilder = new StringBuilder();
            premiseBuilder.Append("result = ");
            try
            {
                predComp.BuildCode(cgContext, ruleScope, el, premiseBuilder, precalcBuilder);
            }
            catch (Exception ex)
            {
                string msg = "Error while generating the premise in rule " + rule.Name;
                if (ex.InnerException != null)
                {
                    msg += "\r\nDetails: " + ex.InnerException.Message;
                }
                throw new ApplicationException(msg, ex);
            }
            premiseBuilder.Append(";");

            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "premise", premiseBuilder.ToString());
            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "precalc", precalcBuilder.ToString());
        }

        internal override void EmitConsequentFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod,
            List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods)
        {
            CodeGenContextCSharp cppContext = cgContext as CodeGenContextCSharp;
            ICodeGenerator codeEmit = new ExpressionGeneratorCSharp();
            MethodBuilderCSharp csMethod = frontMethod as MethodBuilderCSharp;
            // false selects the outer body template, which calls each rule's sub-method.
            csMethod.InstantiateBodyElement(cppContext, false);

            string consArgs = "";
            int nOuts = cons.Arguments.Count;
            int j = 0;

            foreach (Vardec arg in frontMethod.ParameterDeclarations)
            {
                j++;

                // Version 2 uses the C# out keyword at the call site. Otherwise the qualifier is
                // taken from the expression generator.
                if (arg.Attributes == ParameterAttributes.Out)
                {
                    if( cppContext.GeneratorVersion == 2)
                    {
                        consArgs += "out " + arg.VarName;
                    }
                    else
                    {
                        consArgs += codeEmit.OutArgumentQualifier + " " + arg.VarName;
                    }
                }
                else
                {
                    consArgs += arg.VarName;
                }
                if (j < nOuts)
                    consArgs += ", ";
            }

            int i = 1;
            string consName = cons.Name;
            StringBuilder inlinedMethodsBuilder = new StringBuilder();
            foreach (FunctionalObject frule in rules)
            {
                Rule rule = (Rule)frule;
                // Sub-methods are numbered from 1, e.g. cons "X" gives X_Sub1, X_Sub2, and so on.
                // They are expected to be generated under the same names.
                string methodName = consName + "_Sub" + i;

                // ----------------------------------------------
                // Fire each sub-method of the consequent
                // ----------------------------------------------
                if (i == 1)
                {
                    cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "FunctionCall", methodName);
                    cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "FunctionCallAttributes", consArgs);
                }
                else
                {
                    XmlElement fcallSubCons = cppContext.TemplateHandler.InstantiateTemplateElement("SecondaryFunctionCall");
                    cppContext.TemplateHandler.ElementSubstitution(fcallSubCons, "FunctionCall", methodName);
                    cppContext.TemplateHandler.ElementSubstitution(fcallSubCons, "FunctionCallAttributes", consArgs);
                    inlinedMethodsBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(fcallSubCons));
                }
                i++;
            }

            cppContext.TemplateHandler.ElementSubstitution(csMethod.BodyElement, "SecondaryFunctionCalls", inlinedMethodsBuilder.ToString());
        }

        internal override void EmitFunctionMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod, 
            FunctionalObject rule)
        {
            throw new NotImplementedException();
        }

        internal override void EmitFunctionFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod,
            List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods)
        {
            throw new NotImplementedException();
        }

        internal override CodeGenType GetCodeGenType(Type t)
        {
            return new CodeGenTypeCSharp(t.Name);
        }
        
        /// <summary>
        /// Arrays need a declared dimension and a positive rank. Otherwise an error is logged and
        /// generation stops. Scalars get default(T).
        /// </summary>
        private string _InitValue(string type, Vardec vardec)
        {
            string initVal;
            if (vardec.IsArray)
            {
                // Emit initialization
                int ndims;
                string elemType;
                Vardec.ParseTypeName(type, out ndims, out elemType);
                if (!vardec.DefinedArray)
                {
                    string msg = string.Format("{0} variable declaration needs dimension", type);
                    LogUtility.Error(msg, vardec, LogEventTypes.SemanticError);
                    throw new Exception(msg);
                }
                if (vardec.ArrayRank <= 0)
                {
                    string msg = string.Format("{0} variable declaration needs rank", type);
                    LogUtility.Error(msg, vardec, LogEventTypes.SemanticError);
                    throw new Exception(msg);
                }

                // Dimensions are joined into a rectangular-array size list, e.g. {3, 4} -> "new
                // int[3, 4]".
                string sizeArgs = vardec.ArrayDimensions[0].ToString();
                if (ndims > 1)
                {
                    for (int di = 1; di < ndims; di++)
                    {
                        sizeArgs += string.Format(", {0}", vardec.ArrayDimensions[di]);
                    }
                }
                initVal = string.Format("new {0}[{1}]", elemType, sizeArgs);
            }
            else
            {
                initVal = string.Format("default({0})", type);
            }
            return initVal;
        }

        private void _BuildRulebaseVarDeclaration(CodeGenContextCSharp cppContext, StringBuilder varBuilder, string visibility,
            Vardec var, string rulebaseName)
        {
            if (var.IsArray)
            {
                if (!var.DefinedArray)
                {
                    throw new ApplicationException(string.Format("Rulebase {0}: Dimension of array {1} must be given",
                        rulebaseName, var.VarName));
                }
                int nDims = var.ArrayDimensions.GetLength(0);
                string type = cppContext.GetTypeId(var.ElementTypeName);
                // The declaration is written as T[] even for several dimensions, while the
                // initialiser lists every dimension.
                varBuilder.AppendFormat("\t{0} {1}[] {2} = new {1}[", visibility, type, var.VarName);
                for (int di = 0; di < nDims; di++)
                {
                    varBuilder.AppendFormat("{0}", var.ArrayDimensions[di]);
                    if (di + 1 < nDims)
                    {
                        varBuilder.Append(",");
                    }
                }
                varBuilder.AppendFormat("]; /* {0} */{1}", var.Comment, Environment.NewLine);
            }
            else
            {
                varBuilder.AppendFormat("\t{0} {1} {2}; /* {2} */{4}",
                    visibility, cppContext.GetTypeId(var.VarTypeName), var.VarName, var.Comment, Environment.NewLine);
            }
        }

        private StringBuilder _rulebaseVariableBuilder;
        private XmlElement _fileElement;
    }
}
