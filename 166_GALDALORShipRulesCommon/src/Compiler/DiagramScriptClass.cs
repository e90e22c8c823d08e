/*
 * Generates the source text of one task-diagram class, a subclass of TaskDiagramBase whose
 * RunLinkCompiled entry method runs the code emitted by RootScope. It also produces a short
 * task-side snippet that builds that source and assigns the class's static GlobalService, Test and
 * Rules members. Callers set ClassName, TaskParameters and RootScope, call UpdateMethodParameters
 * to fill MainMethod's parameter list, then call CreateClass. In C# mode CreateClass saves the
 * class to a file and returns the snippet. RuleService.IsPrecompileMode steers what is emitted,
 * and the compiler type and the registry of generated names are static, so every instance shares
 * them.
 */
namespace GALDALOR.ShipRules.Common.Compiler
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Replacement for functionality in Microsoft.JScript.Vsa (.NET 2.0) 4.0, when adding new scripting language.
    /// </summary>
    public class DiagramScriptClass
    {
        #region Fields
        /// <summary>
        /// Static, so setting CompilerType on one instance changes the code every instance
        /// generates.
        /// </summary>
        private static EnumCodeDomCompiler _compilerType = EnumCodeDomCompiler.CSharp;
        private readonly List<DiagramScriptClass> _diagramClasses = new List<DiagramScriptClass>();
        private List<DataObjectReference> _taskParameters = new List<DataObjectReference>();
        /// <summary>
        /// Registry behind GetUnicVariableName; it is private, nothing in this class removes
        /// entries, so a name stays taken for the life of the process across all instances.
        /// </summary>
        private static readonly List<string> _variableNames = new List<string>();
        private DiagramClassScope _rootScope = new DiagramClassScope();
        private string _className = "";
        private string _classNameWithoutRevisionInt = string.Empty;
        private string _objectName = "";
        private string _nameSpace = "Scripting";
        private TextLineBuffer _script = new TextLineBuffer();
        /// <summary>
        /// Emitted as static properties backed by the execution context, but only when the class is
        /// built in precompile mode with no task parameters.
        /// </summary>
        public List<DiagramClassVariable> LocalVariablesUsed = new List<DiagramClassVariable>();
        #endregion

        #region Properties
        /// <summary>
        /// When true the main method signature is created with EnumParameters.UseLocalVars and its
        /// body copies each parameter in from and back out to a variable named with a Param suffix.
        /// </summary>
        public bool UseParallel { get; set; }

        public System.Type RulebaseType { get; set; }

        /// <summary>
        /// Type of compiler: VB.NET, C#, JScript.net
        /// </summary>
        public static EnumCodeDomCompiler CompilerType
        {
            get { return _compilerType; }
            set { _compilerType = value; }
        }

        public DiagramClassScope RootScope
        {
            get { return _rootScope; }
            set { _rootScope = value; }
        }

        public List<DataObjectReference> TaskParameters
        {
            get { return _taskParameters; }
            set { _taskParameters = value; }
        }

        public string ClassNameWithoutRev
        {
            get { return _classNameWithoutRevisionInt; }
        }

        public string ClassName
        {
            get { return _className; }
            set
            {
                _className = value;
                // Removes every underscore followed by six digits, e.g. "Deck_123456Check" becomes
                // "DeckCheck", and "A_1234567" becomes "A7" because only six digits are consumed.
                _classNameWithoutRevisionInt = Regex.Replace(_className, @"_\d{6}", "");
            }
        }

        public string ObjectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }

        public string NameSpace
        {
            get { return _nameSpace; }
            set { _nameSpace = value; }
        }

        public TextLineBuffer Script
        {
            get { return _script; }
            set { _script = value; }
        }

        public string ProjectName { get; set; }

        public string RelativePathCsFile { get; set; }

        public DiagramClassMethod MainMethod { get; set; }
        #endregion

        /// <summary>
        /// Init scripts with default values
        /// </summary>
        public DiagramScriptClass()
        {
            UseParallel = false;
            RulebaseType = null;
            // The generated class's entry method; CreateScript emits a call to it and
            // GetClassSourceCode writes its signature and body.
            MainMethod = new DiagramClassMethod { MethodName = "RunLinkCompiled"};
        }

        #region Methods
        /// <summary>
        /// Appends, so calling this twice with the same list adds each class twice.
        /// </summary>
        public void AddOtherClasses(List<DiagramScriptClass> diagramClasses)
        {
            foreach (var d in diagramClasses)
            {
                _diagramClasses.Add(d);
            }
        }

        /// <summary>
        /// Creates unique method name
        /// </summary>
        public static string GetUnicVariableName(string varNameP)
        {
            // Every character that is not a letter or digit becomes '_', and a name not starting
            // with a letter gets a "Method_" prefix, e.g. "1st step" becomes "Method_1st_step"; an
            // empty input throws at nameChars[0].
            string varName = "";
            char[] nameChars = varNameP.ToCharArray();
            for (int i = 0; i < nameChars.Length; i++)
            {
                if (!char.IsLetterOrDigit(nameChars[i]))
                {
                    nameChars[i] = '_';
                }
            }
            //Need to check for whether the first letter is a letter
            if (!char.IsLetter(nameChars[0]))
            {
                varName = "Method_";
            }
            string varNameOut = new string(nameChars);
            if (varName.Length > 0)
            {
                varNameOut = varNameOut.Insert(0, varName);
            }
            //Ensure unqiueness
            if (_variableNames.Contains(varNameOut))
            {
                varNameOut += System.Guid.NewGuid().ToString().Replace('-', '_');
            }

            _variableNames.Add(varNameOut);
            return varNameOut;
        }

        /// <summary>
        /// Save final scripts
        /// </summary>
        public void CreateScript(string startupScridpt)
        {
            _script.AppendLine();
            // The call is always written in C# form, whatever CompilerType is set to.
            _script.AppendLine(ClassNameWithoutRev + "." + MainMethod.GetMethodCallString(EnumCodeDomCompiler.CSharp));
        }

        public void UpdateMethodParameters(string startupScript, List<DiagramClassVariable> declaredVariables)
        {
            var usedTaskParameters = new Dictionary<string, DiagramClassParameter>();

            var scriptParameters = new List<DiagramClassVariable>();
            SyntaxHelper.ParseScriptVariables(startupScript, scriptParameters);

            scriptParameters.AddRange(declaredVariables);

            // Task parameters come first and root-scope variables after, and that is the order of
            // the main method's parameters; a duplicate task parameter name makes the dictionary
            // Add throw.
            foreach (var par in _taskParameters)
            {
                DiagramClassParameter parameter = new DiagramClassParameter(par.Name, par.Type, "");
                MainMethod.Parameters.Add(parameter);
                usedTaskParameters.Add(par.Name, parameter);
            }

            foreach (var variable in RootScope.Variables)
            {
                // MainMethod.Parameters is never reset here, so calling this method again appends
                // the same parameters a second time.
                MainMethod.Parameters.Add(new DiagramClassParameter(variable, ""));
            }

            RootScope.UpdateMethodParameters(usedTaskParameters);
        }

        public string CreateClass(string fileNameAndPath, List<string> nameSpaces, string revisionName)
        {
            // True when the rulebase assembly for this project and revision is already loaded; it
            // decides whether a Rules member is emitted and assigned.
            var initProperties = DynamicTypeHelper.IsAssemblyLoaded(
                RuleServiceCompiler.GetRulebaseAssemblyName(ProjectName, revisionName)
            );
            var sourceCode = GetClassSourceCode(nameSpaces, initProperties);

            switch (CompilerType)
            {
                case EnumCodeDomCompiler.CSharp:
                {
                    // In C# mode the class source goes to disk and the caller receives the task
                    // snippet instead; for any other compiler type nothing is saved and the class
                    // source itself is returned.
                    RuleServiceCompiler.SaveSourceFile(fileNameAndPath, sourceCode);

                        return GetTaskSourceCode(
                            initProperties);
                }
            }

            return sourceCode;
        }

        public string GetTaskSourceCode(bool rulebaseExists)
        {
            var sb = new DcStringBuilder();
            sb.AppendLine();

            var windowsFilePath = ScriptWriter.TurnBackSlash(RelativePathCsFile);;

            // The emitted line builds the saved class file, located relative to RulebasePath, from
            // inside the task.
            sb.AppendLine("Service.BuildCSharp(System.IO.Path.Combine(RulebasePath, \"" + windowsFilePath + "\"));");

            sb.AppendLine();
            sb.AppendLine(ClassNameWithoutRev + ".GlobalService = Service;");
            sb.AppendLine(ClassNameWithoutRev + ".Test = Test;");
            
            // Mirrors GetClassSourceCode: a settable Rules property is declared only when the
            // rulebase exists outside precompile mode, and precompile mode gets a read-only Rules,
            // so the assignment is emitted only in the first case.
            if (rulebaseExists && !RuleService.IsPrecompileMode)
            {
                sb.AppendLine(ClassNameWithoutRev + ".Rules = Rules;");
            }

            return sb.ToString();
        }

        public string GetClassSourceCode(IEnumerable<string> nameSpaces, bool rulebaseExists)
        {
            // With no task parameters in precompile mode, the class gets a static context field,
            // and LocalVariablesUsed are read and written through that context by name.
            var taskDiagramSetContext = TaskParameters.Count == 0 && RuleService.IsPrecompileMode;

            var sb = new DcStringBuilder();
            if (CompilerType == EnumCodeDomCompiler.CSharp)
            {
                sb.AppendLine();

                foreach (var ns in nameSpaces)
                {
                    sb.AppendLine("using " + ns + ";");
                }

                sb.AppendLine();
                sb.AppendLine("namespace " + NameSpace);
                sb.AppendLine("{");
            }

            sb.AppendLine();
            // SyntaxHelper supplies the language-specific namespace prefix and inheritance token,
            // so the same line serves every compiler type.
            sb.AppendLine("public class " + SyntaxHelper.Namespace(_compilerType, NameSpace) + ClassNameWithoutRev + SyntaxHelper.Inherit(_compilerType) + "GALDALOR.ShipRules.Common.TaskDiagramBase");
            sb.AppendLine("{");

            if (taskDiagramSetContext)
            {
                sb.AppendLine("	static IExecutionContext context;");
            }

            if (CompilerType == EnumCodeDomCompiler.CSharp)

            {
                if (RuleService.IsPrecompileMode)
                {
                    sb.AppendLine("	public static AllRuleBases Rules => AllRuleBases.Instance;");
                }
                else if (rulebaseExists)
                {
                    sb.AppendLine("	public static AllRuleBases Rules { get; set; }");
                }
            }
            else if (CompilerType == EnumCodeDomCompiler.JScript)
            {
                if (rulebaseExists)
                {
                    sb.AppendLine("	Rules : AllRuleBases;");
                }
            }

            // Helper methods from the root scope are written before the entry method, inside the
            // same class body.
            RootScope.CreateMethods(sb);
            MainMethod.CreateMethodSignature(sb, UseParallel ? EnumParameters.UseLocalVars : EnumParameters.SkipLocalVars);
            sb.AppendLine(TextLineBuffer.GetIndentString(1) + "{");
            if (CompilerType == EnumCodeDomCompiler.CSharp)
            {
                // An instance without its own Service falls back to the GlobalService the task
                // snippet assigned.
                sb.AppendLine("		Service = Service ?? GlobalService;");

                if (taskDiagramSetContext)
                {
                    sb.AppendLine("		context = Service?.TaskExecutionContext;");
                }
            }


            //Use message from task for parallel calls
            if (UseParallel)
            {
                // For a parameter named Hull this emits a declaration of Hull and "Hull =
                // HullParam;", and the loop after the body emits "HullParam = Hull;" so results
                // flow back to the caller.
                foreach (var parameter in MainMethod.Parameters)
                {
                    sb.AppendLine(SyntaxHelper.DeclareVariable(CompilerType, parameter.Name, parameter.Type));
                    sb.AppendLine(TextLineBuffer.GetIndentString(2) + parameter.Name + " = " + parameter.Name + "Param;");
                }
            }

            RootScope.CreateMainMethod(sb, MainMethod.Parameters);

            //Save output from the parallel calls
            if (UseParallel)
            {
                foreach (var parameter in MainMethod.Parameters)
                {
                    sb.AppendLine(TextLineBuffer.GetIndentString(2) + parameter.Name + "Param = " + parameter.Name + ";");
                }
            }

            // The entry method ends by returning true on every path the generated body reaches.
            sb.AppendLine(TextLineBuffer.GetIndentString(2) + "return true;");
            sb.AppendLine(TextLineBuffer.GetIndentString(1) + "}");

            if (taskDiagramSetContext)
            {
                foreach (var localVariable in LocalVariablesUsed)
                {
                    // A typed variable gets a cast, e.g. Type "double", Name "Draft" gives a Draft
                    // property returning (double)context["Draft"]; a dynamic one returns the
                    // context value uncast.
                    if (localVariable.Type != "dynamic")
                    {
                        sb.AppendLine(TextLineBuffer.GetIndentString(1) + "static " + localVariable.Type +
                                      " " + localVariable.Name + "{ get { return (" + localVariable.Type +
                                      ")context[\"" + localVariable.Name +
                                      "\"]; } set { context[\"" + localVariable.Name + "\"] = value; } }");
                    }
                    else
                    {
                        sb.AppendLine(TextLineBuffer.GetIndentString(1) + "static " + localVariable.Type +
                                      " " + localVariable.Name + "{ get { return context[\"" + localVariable.Name +
                                      "\"]; } set { context[\"" + localVariable.Name + "\"] = value; } }");
                    }
                }
            }
            // Closes the class; for C# the following brace closes the namespace opened at the top.
            sb.AppendLine("};");
            if (_compilerType == EnumCodeDomCompiler.CSharp)
            {
                sb.AppendLine("}");
                sb.AppendLine();
            }
            sb.AppendLine();

            return sb.ToString();
        }
        #endregion
    }
}
