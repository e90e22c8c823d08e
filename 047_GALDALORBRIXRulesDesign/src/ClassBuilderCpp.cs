/*
 * Generates C++ source for rulebases: one header built from an XML template, and one code-file
 * template element for each rulebase that methods came from. The constructor fills the header's
 * fixed slots, and DefineProperty gathers member declarations. The rule and front-method emitters
 * fill each method builder's body element. Complete then has every method builder write its header
 * declaration and its body text, puts the collected text into the templates and writes them out.
 * Complete reads _rulebaseVariableBuilder and the context's method tables, so it has to run after
 * all properties and methods are defined. Output goes to writers set on the context or, when none
 * is set, to files in the target folder.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection;
using System.Text;
using GALDALOR.BRIX.Rules.Runtime;
using System.IO;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// Passes TypeBindingScheme.None to the base. Type names are turned into C++ type text through
    /// CodeGenContextCpp.GetTypeId.
    /// </summary>
    internal class ClassBuilderCpp:RulebaseClassBuilder
    {
        /// <summary>
        /// Holds the access labels and member declarations added by DefineProperty. Complete copies
        /// its text into the header's GlobalVardecs slot only once, so a property defined after
        /// that never reaches the output.
        /// </summary>
        private StringBuilder _rulebaseVariableBuilder;

        /// <summary>
        /// Header template instance created once per builder and filled in stages: the fixed slots
        /// in the constructor, then GlobalVardecs, functions and backmethods in Complete, just
        /// before it is written.
        /// </summary>
        private XmlElement _hFileElement;

        public ClassBuilderCpp( CodeGenContextCpp cgContext)
            : base(TypeBindingScheme.None)
        {
            _rulebaseVariableBuilder = new StringBuilder();
            // The header slots are filled from the shared context, with the current date and the
            // user name of the process.
            _hFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("headerfile");
            cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "date", DateTime.Now.ToShortDateString());
            cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "username", System.Environment.UserName);
            cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "RulebaseDescription", cgContext.RulebaseDescription);
            cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "RulebaseName", cgContext.ClassName);
            // BaseClass is filled only for a non-empty name, and the inserted text carries its own
            // " : " separator, so with no base class the slot is left untouched.
            if (cgContext.BaseClassName != "")
            {
                cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "BaseClass", " : " + cgContext.BaseClassName);
            }
            StringBuilder includeFileBuilder = new StringBuilder();
            // Each include becomes its own quoted directive line, so an entry rules.h yields
            // #include "rules.h" followed by a line break.
            foreach (string includeFile in cgContext.IncludeFiles)
            {
                includeFileBuilder.AppendLine("#include \"" + includeFile + "\"");
            }
            cgContext.TemplateHandler.ElementSubstitution(_hFileElement, "includeFiles", includeFileBuilder.ToString());
        }

        /// <summary>
        /// Public wrapper over _InitValue that uses the declared type of vardec and lets the caller
        /// choose the indentation. Nothing is emitted for an unrecognised type or for a variable
        /// that carries parameter attributes.
        /// </summary>
        public static void InitializationStatement(StringBuilder varInitBuilder, Vardec vardec, string tabs)
        {
            _InitValue(varInitBuilder, vardec.VarTypeName, vardec, tabs);
        }

        public override void Complete(CodeGenContext cgContext)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            // An empty header name defaults to ClassName + ".h" and is stored back on the context,
            // so every code-file header made later refers to the same header name.
            if (string.IsNullOrEmpty(cppContext.HeaderFileName))
            {
                cppContext.HeaderFileName = cgContext.ClassName + ".h";
            }
            StringBuilder hFunctionBuilder = new StringBuilder();
           
            cppContext.TemplateHandler.ElementSubstitution(_hFileElement, "GlobalVardecs", _rulebaseVariableBuilder.ToString());

            // All four maps are keyed by the id of the rulebase a method came from. Each rulebase
            // gets one code-file element and separate front and back body text, while every header
            // declaration goes into the single shared builder.
            Dictionary<string, Rulebase> rulebases = new Dictionary<string, Rulebase>();
            Dictionary<string, XmlElement> cppFileDictionary = new Dictionary<string, XmlElement>();
            Dictionary<string, System.Text.StringBuilder> funcBuilders = new Dictionary<string, StringBuilder>();
            Dictionary<string, System.Text.StringBuilder> backFuncBuilders = new Dictionary<string, StringBuilder>();
            // Front methods: each one appends its declaration to hFunctionBuilder and its body to
            // the builder of its own rulebase. Methods from the same rulebase keep the order in
            // which the Methods collection lists them.
            foreach (MethodBuilderCpp meth in cgContext.Methods.Values)
            {
                string rId = meth.OriginatingRulebase.Id;
                if (!rulebases.ContainsKey(rId))
                {
                    rulebases.Add(rId, meth.OriginatingRulebase);
                }
                if (!cppFileDictionary.ContainsKey(rId))
                {
                    cppFileDictionary.Add(rId, _InstantiateCodeFileElement(cgContext as CodeGenContextCpp));
                }
                if (!funcBuilders.ContainsKey(rId))
                {
                    funcBuilders.Add(rId, new StringBuilder());
                }
                System.Text.StringBuilder cppBuilder = funcBuilders[rId];
                // first tackle hFile
                StringBuilder hFunctions = hFunctionBuilder;
                meth.Complete(cppContext, hFunctions, cppBuilder);
                // next tackle the cpp code
            }
            // All front declarations are substituted in a single step after the loop, because the
            // header slot is filled once.
            cppContext.TemplateHandler.ElementSubstitution(_hFileElement, "functions", hFunctionBuilder.ToString());
            StringBuilder hBackFunctionBuilder = new StringBuilder();
            // Back methods are grouped in lists, and each method goes through the same steps as
            // above, into separate builders. A rulebase that has only back methods still gets a
            // code-file element here.
            foreach(List<RuleMethodBuilder> backmethods in cppContext.BackMethods.Values)
            {
                foreach(MethodBuilderCpp meth in backmethods)
                {
                    string rId = meth.OriginatingRulebase.Id;
                    if (!rulebases.ContainsKey(rId))
                    {
                        rulebases.Add(rId, meth.OriginatingRulebase);
                    }
                    if (!cppFileDictionary.ContainsKey(rId))
                    {
                        cppFileDictionary.Add(rId, _InstantiateCodeFileElement(cgContext as CodeGenContextCpp));
                    }
                    if (!backFuncBuilders.ContainsKey(rId))
                    {
                        backFuncBuilders.Add(rId, new StringBuilder());
                    }
                    System.Text.StringBuilder cppBuilder = backFuncBuilders[rId];
                    // first tackle hFile
                    StringBuilder hFunctions = hBackFunctionBuilder;
                    meth.Complete(cppContext, hFunctions, cppBuilder);
                    // next tackle the cpp code
                }
            }
            // write the remaining content in the template. all that remains is the backcalls.
            cppContext.TemplateHandler.ElementSubstitution(_hFileElement, "backmethods", hBackFunctionBuilder.ToString());

            // now  write out the hFile, plus any base Cpp Files

            string targetFolder = cppContext.TargetFolder;
            // A HeaderWriter on the context takes precedence. The header is then written there,
            // and no path is registered as a generated header file.
            if (cppContext.HeaderWriter != null)
            {
                cppContext.TemplateHandler.Write(_hFileElement, cppContext.HeaderWriter);
            }
            else
            {
                // write hFile into the target directory 
                string hFileName = cppContext.HeaderFileName;
                // The header file is placed in the target folder under HeaderFileName, which is
                // either the name set by the caller or the ClassName + ".h" default chosen above.
                string targetCppHeaderPath = Path.Combine(targetFolder, hFileName);
                try
                {
                    // The path is registered only after a successful write. Any exception is
                    // logged and not rethrown, so generation goes on to the code files.
                    StreamWriter hFileWriter = new StreamWriter(targetCppHeaderPath);
                    cppContext.TemplateHandler.Write(_hFileElement, hFileWriter);
                    hFileWriter.Close();
                    cppContext.RegisterGeneratedHeaderFile(targetCppHeaderPath);
                }
                catch (System.Exception)
                {
                    string err = string.Format("Unable to write rulebase header file {0}", hFileName);
                    LogUtility.Error(err, null, LogEventTypes.Error);
                }
            }

            // write the functions.
            foreach (string rulebaseId in cppFileDictionary.Keys)
            {
                XmlElement cppFileElement = cppFileDictionary[rulebaseId];
                // A rulebase can have front methods only or back methods only, so each slot is
                // filled only when a builder exists for that rulebase.
                if (funcBuilders.ContainsKey(rulebaseId))
                {
                    StringBuilder funcSb = funcBuilders[rulebaseId];
                    cppContext.TemplateHandler.ElementSubstitution(cppFileElement, "functions", funcSb.ToString());
                }
                if (backFuncBuilders.ContainsKey(rulebaseId))
                {
                    StringBuilder backFuncSb = backFuncBuilders[rulebaseId];
                    cppContext.TemplateHandler.ElementSubstitution(cppFileElement, "backmethods", backFuncSb.ToString());
                }
            }
            // now check to see whether we are writing all the code to one file, or many
            // if we are writing all the code to one file, we need only assemble all the cpp Files, and output them to the code file argument

            if (cppContext.CodeWriter != null)
            {
                // With a CodeWriter, one code-file header is written once and followed by every
                // rulebase's code element, which gives one combined output.
                XmlElement codeFileHeaderElement = _InstantiateCodeFileHeaderElement(cgContext as CodeGenContextCpp);
                cppContext.TemplateHandler.Write(codeFileHeaderElement, cppContext.CodeWriter);
                foreach (string rulebaseId in cppFileDictionary.Keys)
                {
                    XmlElement cppFileElement = cppFileDictionary[rulebaseId];
                    cppContext.TemplateHandler.Write(cppFileElement, cppContext.CodeWriter);
                }
            }
            else  // no code writer => use the rulebases to generate separate files
            {
                // Without a CodeWriter, each rulebase gets its own code-file header and its own
                // file.
                foreach (string rulebaseId in cppFileDictionary.Keys)
                {
                    XmlElement codeFileHeaderElement = _InstantiateCodeFileHeaderElement(cgContext as CodeGenContextCpp);
                    XmlElement cppFileElement = cppFileDictionary[rulebaseId];
                    Rulebase rb = rulebases[rulebaseId];
                    // The file name comes from the rulebase's file name, so rules/Pricing.xml
                    // gives Pricing.cpp in the target folder. Two rulebases whose files share a
                    // base name therefore map to the same path.
                    string codeFileName = Path.GetFileNameWithoutExtension(rb.Filename)+".cpp";
                    string targetCodePath = Path.Combine(targetFolder, codeFileName);
                    try
                    {
                        StreamWriter cppFileWriter = new StreamWriter(targetCodePath);
                        cppContext.TemplateHandler.Write(codeFileHeaderElement, cppFileWriter);
                        cppContext.TemplateHandler.Write(cppFileElement, cppFileWriter);
                        cppFileWriter.Close();
                        cppContext.RegisterGeneratedCppFile(targetCodePath);
                    }
                    catch (System.Exception)
                    {
                        // A failed write is logged against that rulebase, and the loop continues
                        // with the other rulebases.
                        string err = string.Format("Unable to write rulebase file {0}", codeFileName);
                        LogUtility.Error(err, rb, LogEventTypes.Error);
                    }
                }
            }
        }

        protected override void DefineProperty(CodeGenContext cgContext, string name, CodeGenType propertyType, FieldAttributes propertyAttributes, string propertyDescription)
        {
            // Only an exact FieldAttributes.Public gives "public". Any other value, including
            // Public combined with another flag, gives "private".
            string attributeString = (propertyAttributes == FieldAttributes.Public) ? "public" : "private";
            _rulebaseVariableBuilder.Append(String.Format("{0}:\r\n", attributeString));
            Vardec vardec = new Vardec(name, propertyType.TypeName);
            _BuildRulebaseVarDeclaration(cgContext as CodeGenContextCpp, _rulebaseVariableBuilder, vardec, cgContext.ClassName);
            _rulebaseVariableBuilder.AppendLine();
        }

        internal override RuleMethodBuilder DefineRuleMethod(CodeGenContext cgContext, string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist)
        {
            // create a MethodBuilder object to hold the object
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            // Only creates the builder. Its body element is instantiated and filled by
            // EmitConsequentMethodBody or EmitConsequentFrontMethodBody.
            MethodBuilderCpp methodBuilder = new MethodBuilderCpp(cppContext, methodName, rule, cons, methodAttribs, arglist);
            return methodBuilder;
        }

        internal override RuleMethodBuilder DefineFunctionMethod(CodeGenContext cgContext, string methodName, FunctionalObject rule, NamedConsequent cons, MethodAttributes methodAttribs, Typelist arglist)
        {
            throw new System.NotImplementedException();
        }

        internal override Typelist BuildArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            System.Collections.ICollection args = cons.Arguments;
            
            // Consequent arguments are mapped in order to their C++ type ids, so arguments typed
            // string and int give the list wstring, int.
            int numArgs = args.Count;
            string[] typeIdentifiers = new string[numArgs];
            int ndx = 0;
            foreach (Vardec arg in args)
            {
                typeIdentifiers[ndx] = cppContext.GetTypeId(arg.VarTypeName);
                ndx++;
            }
            GenericTypelist<string> arglist = new GenericTypelist<string>(typeIdentifiers);
            return arglist;
        }
        internal override Typelist BuildBackmethodArglist(CodeGenContext cgContext, NamedConsequent cons)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Fills the body element of one rule's method: the function name, the in- and out-argument
        /// lists and trace lines, local declarations, initialisers, the pre, true and false
        /// actions, and the premise with its precomputed statements. It passes true to
        /// InstantiateBodyElement, while the front-method emitter passes false.
        /// </summary>
        internal override void EmitConsequentMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod, FunctionalObject rule)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            MethodBuilderCpp cppFrontMethodBuilder = frontMethod as MethodBuilderCpp;
            // create the function element
            cppFrontMethodBuilder.InstantiateBodyElement(cppContext, true);
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "FunctionName", frontMethod.MethodName);
            // create a code generator to write the code of the premise
            ICodeGenerator cg = new ExpressionGeneratorCpp();
            IEmitter emitter = new Emitter(cg);

            // substitute the trace statements for the in Args
            int numInArgs = cons.InArgs.Count;
            // Names are quoted and values are bare, both joined with ", ". For in-args a:int and
            // b:string this gives "a", "b" and a, b, plus one line per argument such as
            // _TraceArg(wstring, b);.
            string inArgNames = "";
            string inArgString = "";
            int inArgNdx = 0;
            StringBuilder traceBuilder = new StringBuilder();
            foreach (Vardec vd in cons.InArgs)
            {
                if (inArgNdx > 0)
                {
                    inArgNames += ", ";
                    inArgString += ", ";
                }
                inArgNames += "\"" + vd.VarName + "\"";
                inArgString += vd.VarName;
                traceBuilder.AppendLine("\t\t_TraceArg(" + cppContext.GetTypeId(vd.VarTypeName) + ", " + vd.VarName + ");");
                inArgNdx++;
            }
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "InArgNames", inArgNames);
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "InArguments", inArgString);
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "InParamTrace", traceBuilder.ToString());

            // Out-arguments are handled the same way as in-arguments, into the OutArgNames,
            // OutArguments and OutParamTrace slots.
            int numOutArgs = cons.OutArgs.Count;
            string outArgsNames = "";
            string outArgsValues = "";
            int outArgsNdx = 0;
            StringBuilder outTraceBuilder = new StringBuilder();
            foreach (Vardec vd in cons.OutArgs)
            {
                if (outArgsNdx > 0)
                {
                    outArgsNames += ", ";
                    outArgsValues += ", ";
                }
                outArgsNames += "\"" + vd.VarName + "\"";
                outArgsValues += vd.VarName;
                outTraceBuilder.AppendLine("\t\t_TraceArg(" + cppContext.GetTypeId(vd.VarTypeName) + ", " + vd.VarName + ");");
                outArgsNdx++;
            }
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "OutArgNames", outArgsNames);
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "OutArguments", outArgsValues);
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "OutParamTrace", outTraceBuilder.ToString());

            // local variables
            StringBuilder vardecBuilder = new StringBuilder();
            // Only variables with no parameter attributes are declared as locals. An array
            // variable without dimensions makes _BuildLocalVarDeclaration throw an
            // ApplicationException that names the rule.
            foreach (Vardec vardec in rule.Variables)
            {
                // arguments need not be declared again in the function
                if (vardec.Attributes == ParameterAttributes.None)
                {
                    _BuildLocalVarDeclaration(cppContext, vardecBuilder, vardec, rule);
                }
            }
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "vardecs", vardecBuilder.ToString());

            StringBuilder variableInitBuilder = new StringBuilder();
            // initialize left hand side
            foreach (Vardec vardec in rule.Variables)
            {
                // Non-array locals and out parameters are passed on. _InitValue writes a line only
                // for attribute None, so out parameters get no initialiser line.
                if (vardec.IsArray == false)
                {
                if ((vardec.Attributes == ParameterAttributes.Out) || (vardec.Attributes == ParameterAttributes.None))
                {
                    if (!vardec.IsArray)
                    {

                     _InitValue(variableInitBuilder, vardec.VarTypeName, vardec);
                    }
                }
                }
            }
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "varinits", variableInitBuilder.ToString());

            // Emission scope: the rule's scope extended with every consequent argument, typed by
            // its C++ type id. The actions and the premise below are built against this scope.
            IScope enclScope = new Scope(TypeBindingScheme.None, rule.Scope, null);
            foreach (Vardec vardec in cons.Arguments)
                enclScope.AddParameter(vardec.VarName, cppContext.GetTypeId(vardec.VarTypeName), vardec.Attributes);

            StringBuilder preactionBuilder = new StringBuilder();
            // The code of each action is ended with ";" and CRLF. The slot is substituted only
            // when the list is non-empty, so an empty list leaves it unsubstituted. The same holds
            // for true and false actions.
            foreach (Action action in rule.PreActions)
            {
                action.BuildCode(enclScope, emitter, preactionBuilder);
                preactionBuilder.Append(";\r\n");

            }
            if (rule.PreActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "preactions", preactionBuilder.ToString());
            }

            // true actions
            StringBuilder trueActionBuilder = new StringBuilder();
            foreach (Action action in rule.TrueActions)
            {
                action.BuildCode(enclScope, emitter, trueActionBuilder);
                trueActionBuilder.Append(";\r\n");
            }
            if (rule.TrueActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "trueactions", trueActionBuilder.ToString());
            }

            // false actions
            StringBuilder falseActionBuilder = new StringBuilder();
            foreach (Action action in rule.FalseActions)
            {
                action.BuildCode(enclScope, emitter, falseActionBuilder);
                falseActionBuilder.Append(";\r\n");
            }
            if (rule.FalseActions.Count > 0)
            {
                cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "falseactions", falseActionBuilder.ToString());
            }

            // build the code for the predicate.  Before that, we must create a TypedPredicate for the predicate
            Predicate defaultPredicate = rule.Premise as Predicate;
            PredicateCompiler cpl = CodeGen.PredicateCompiler.NewCompiler(defaultPredicate);
            StringBuilder predicateBuilder = new StringBuilder();
            StringBuilder statementPreBuilder = new StringBuilder();
            // The premise is written as an assignment, result = <expression>;. Any statements the
            // compiler needs to run before it are collected separately and go into the precalc
            // slot.
            predicateBuilder.Append("result = ") ;
            try
            {
                cpl.BuildCode(cgContext, enclScope, emitter, predicateBuilder, statementPreBuilder);
            }
            catch (Exception ex)
            {
                // A compile failure is rethrown as an ApplicationException that names the rule and
                // keeps the original as its inner exception. The message of a nested inner
                // exception is added as details when one exists.
                string msg = "Error while generating the premise in rule " + rule.Name;
                if (ex.InnerException != null)
                {
                    msg += "\r\nDetails: " + ex.InnerException.Message;
                }
                throw new ApplicationException(msg, ex);
            }
            predicateBuilder.Append(";");
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "premise", predicateBuilder.ToString());
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "precalc", statementPreBuilder.ToString());
        }

        /// <summary>
        /// Builds the dispatcher body of a consequent. The first rule's call goes into the body's
        /// own FunctionCall slots, and each later rule's call is rendered from a
        /// SecondaryFunctionCall template instance and appended. For consequent Price with three
        /// rules the calls are Price_Sub1, Price_Sub2 and Price_Sub3, all with the same argument
        /// list.
        /// </summary>
        internal override void EmitConsequentFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod, List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods)
        {
            CodeGenContextCpp cppContext = cgContext as CodeGenContextCpp;
            MethodBuilderCpp cppFrontMethodBuilder = frontMethod as MethodBuilderCpp;
            cppFrontMethodBuilder.InstantiateBodyElement(cppContext, false);
            
            string argsString = "";
            int numArgs = cons.Arguments.Count;
            int argNumCount = 0;
            // The parameter names are joined with ", ", and no separator follows once the count
            // reaches the number of consequent arguments. For three parameters this gives a, b, c.
            foreach (Vardec arg in frontMethod.ParameterDeclarations)
            {
                argNumCount++;
                if (arg.Attributes == ParameterAttributes.Out)
                {
                    argsString += arg.VarName;
                }
                else
                {
                    argsString += arg.VarName;
                }
                if (argNumCount < numArgs)
                {
                    argsString += ", ";
                }
            }
            int ndx = 1;
            string consName = cons.Name;
            StringBuilder subCallBuilder = new StringBuilder();
            foreach (FunctionalObject rule in rules)
            {
                // Every entry in rules has to be a Rule, or this cast throws InvalidCastException.
                Rule rul = (Rule)rule;
                string funcName = consName + "_Sub" + ndx.ToString();
                if (ndx == 1)
                {
                    cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "FunctionCall", funcName);
                    cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "FunctionCallAttributes", argsString);
                }
                else
                {
                    XmlElement subCallElement = cppContext.TemplateHandler.InstantiateTemplateElement("SecondaryFunctionCall");
                    cppContext.TemplateHandler.ElementSubstitution(subCallElement, "FunctionCall", funcName);
                    cppContext.TemplateHandler.ElementSubstitution(subCallElement, "FunctionCallAttributes", argsString);
                    subCallBuilder.Append(cppContext.TemplateHandler.GeneratedDocAsString(subCallElement));
                }
                ndx++;
            }
            // The slot is always substituted, with an empty string when there is at most one rule.
            cppContext.TemplateHandler.ElementSubstitution(cppFrontMethodBuilder.BodyElement, "SecondaryFunctionCalls", subCallBuilder.ToString());
        }

        internal override void EmitFunctionMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod, FunctionalObject rule)
        {
            throw new System.NotImplementedException();
        }

        internal override void EmitFunctionFrontMethodBody(CodeGenContext cgContext, NamedConsequent cons, RuleMethodBuilder frontMethod, List<FunctionalObject> rules, List<RuleMethodBuilder> backMethods)
        {
            throw new System.NotImplementedException();
        }

        internal override CodeGenType GetCodeGenType(Type t)
        {
            // Uses Type.Name, which has no namespace, so System.Int32 becomes "Int32".
            return new CodeGenTypeCpp(t.Name);
        }

        private void _BuildLocalVarDeclaration(CodeGenContextCpp cppContext, StringBuilder localVarBuilder, Vardec var, FunctionalObject rule)
        {
            if (var.IsArray)
            {
                if (!var.DefinedArray)
                {
                    throw new ApplicationException(String.Format("Rule {0}: Dimension of array {1} must be given", rule.Name, var.VarName));
                }
                else
                {
                    localVarBuilder.AppendFormat("\t{0} {1}[", cppContext.GetTypeId(var.ElementTypeName), var.VarName);
                    int rank = var.ArrayDimensions.GetLength(0);
                    for (int i = 0; i < rank; i++)
                    {
                        localVarBuilder.AppendFormat("{0}", var.ArrayDimensions[i]);
                        if (i + 1 < rank)
                        {
                            localVarBuilder.Append("][");
                        }
                    }
                    localVarBuilder.AppendFormat("];/* {0} */\r\n", var.Comment);
                    return;
                }
            }
            localVarBuilder.AppendFormat("\t{0} {1}; /* {2} */\r\n", cppContext.GetTypeId(var.VarTypeName), var.VarName, var.Comment);
        }
        /// <summary>
        /// Same layout as the local declaration above, but used for rulebase members, and a missing
        /// array dimension is reported against the rulebase name.
        /// </summary>
        private void _BuildRulebaseVarDeclaration(CodeGenContextCpp cppContext, StringBuilder varBuilder, Vardec var, string rulebaseName)
        {
            if (var.IsArray)
            {
                if (!var.DefinedArray)
                {
                    throw new ApplicationException(String.Format("Rulebase {0}: Dimension of array {1} must be given", rulebaseName, var.VarName));
                }
                else
                {
                    varBuilder.AppendFormat("\t{0} {1}[", cppContext.GetTypeId(var.ElementTypeName), var.VarName);
                    int rank = var.ArrayDimensions.GetLength(0);
                    for (int i = 0; i < rank; i++)
                    {
                        varBuilder.AppendFormat("{0}", var.ArrayDimensions[i]);
                        if (i + 1 < rank)
                        {
                            varBuilder.Append("][");
                        }
                    }
                    varBuilder.AppendFormat("];/* {0} */\r\n", var.Comment);
                    return;
                }
            }
            varBuilder.AppendFormat("\t{0} {1}; /* {2} */\r\n", cppContext.GetTypeId(var.VarTypeName), var.VarName, var.Comment);
        }

        private static void _InitValue(StringBuilder varInitBuilder, string type, Vardec vardec)
        {
            _InitValue(varInitBuilder, type, vardec, "\t");
        }

        /// <summary>
        /// The type name is matched without regard to case. Strings get an empty wide literal,
        /// boolean names get false, the integral names get 0, char gets a NUL char literal, and
        /// double and float get 0.0. Any other type returns with no output.
        /// </summary>
        private static void _InitValue(StringBuilder varInitBuilder, string type, Vardec vardec, string tabs)
        {
            string initializer = "";
            switch (type.ToLower())
            {
                case "string":
                    initializer = "L\"\"";
                    break;
                case "bool":
                case "boolean":
                case "system.boolean":
                    initializer = "false";
                    break;
                case "int":
                case "integer":
                case "int16":
                case "int32":
                case "int64":
                case "system.int32":
                case "system.int64":
                case "short":
                case "long":
                    initializer = "0";
                    break;
                case "char":
                    initializer = "'\\0'";
                    break;
                case "double":
                case "float":
                    initializer = "0.0";
                    break;
                default:
                    // no initializer
                    return;
            }
            // Only variables with no parameter attributes get a line. With one tab, int count
            // gives a tab-indented "count = 0;" and a CRLF.
            if (vardec.Attributes == System.Reflection.ParameterAttributes.None)
            {
                varInitBuilder.AppendFormat("{0}{1} = {2};\r\n", tabs, vardec.VarName, initializer);
            }
        }

        private static XmlElement _InstantiateCodeFileHeaderElement(CodeGenContextCpp cgContext)
        {
            string hFileName;
            // Uses the same ClassName + ".h" fallback as Complete, so every code file names the
            // header that Complete writes.
            if (!String.IsNullOrEmpty(cgContext.HeaderFileName))
            {
                hFileName = cgContext.HeaderFileName;
            }
            else
            {
                hFileName = cgContext.ClassName + ".h";
            }
            XmlElement codeHeaderElement= cgContext.TemplateHandler.InstantiateTemplateElement("codefileHeader");
            cgContext.TemplateHandler.ElementSubstitution(codeHeaderElement, "RulebaseName", cgContext.ClassName);
            cgContext.TemplateHandler.ElementSubstitution(codeHeaderElement, "RulebaseFileName", hFileName);
            return codeHeaderElement;
        }

        private static XmlElement _InstantiateCodeFileElement(CodeGenContextCpp cgContext)
        {

            // Each call returns a new "codefile" instance, so each rulebase's slots are filled
            // separately.
            XmlElement cppFileElement = cgContext.TemplateHandler.InstantiateTemplateElement("codefile");
            
            return cppFileElement;
        }
    }
}
