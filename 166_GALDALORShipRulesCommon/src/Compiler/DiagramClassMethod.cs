/*
 * Turns task scripts into one generated method. AppendBody collects script lines,
 * UpdateMethodParameters adds as parameters the outer variables the body uses, CreateMethods
 * writes the method definition and CreateMainMethod writes a call to it at the section's Indent.
 * Parameters carry the modifier text ref for C# and out for JScript; ref makes assignments inside
 * reach the caller's variables, and the C# form also takes an optional IRuleService named Service.
 * UpdateMethodParameters has to run before the two output passes, since both read the parameter
 * list it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassMethod : DiagramClassSection
    {
        /// <summary>
        /// Names are kept unique here: AddParameters and UpdateMethodParameters both skip a name
        /// already present, so the first entry's type stays. This order is the order of both the
        /// signature and the call arguments.
        /// </summary>
        private List<DiagramClassParameter> _parameters = new List<DiagramClassParameter>();
        /// <summary>
        /// Script lines of the body, stored trimmed and without indentation; Body adds the
        /// indentation on output.
        /// </summary>
        private readonly TextLineBuffer _body = new TextLineBuffer();

        public DiagramClassMethod()
        {
            this.MethodName = null;
        }

        public string MethodName { get; set; }
        public string ObjectName { get; set; }

        public List<DiagramClassParameter> Parameters
        {
            get => _parameters;
            set => _parameters = value;
        }

        /// <summary>
        /// Duplicates are judged by name only, so a second parameter with the same name but another
        /// type is ignored.
        /// </summary>
        public void AddParameters(List<DiagramClassParameter> parameters)
        {
            foreach (DiagramClassParameter parameter in parameters)
            {
                if (_parameters.Find(delegate (DiagramClassParameter v) { return v.Name == parameter.Name; }) is null)
                {
                    _parameters.Add(parameter);
                }
            }
        }

        public void AppendBody(TaskReference taskRef)
        {
            String text = taskRef.Script;
            // Debug mode wraps the body in calls to TaskStarted and TaskCompleted with the task's
            // Oid, calling Debugger.Break when either returns true.
            if (TaskModelHelper.doAddDebugBreakCode)
            {
                _body.AppendLine(
                    SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, "debugBreakStart", "bool"));
                _body.AppendLine("debugBreakStart = TaskStarted(\"" + ((IIdentity)taskRef.Task).Oid + "\");");
                _body.AppendLine("if (debugBreakStart)");
                _body.AppendLine("    System.Diagnostics.Debugger.Break();");
            }

            // Splitting on both '\r' and '\n' turns CRLF into an extra empty line. Any line
            // starting with "var " is dropped entirely, because declarations are generated from the
            // scope's variables instead.
            foreach (String line in text.Split("\r\n".ToCharArray()))
            {
                // Trimming happens before the "var " test, so indented declarations are dropped
                // too, and stored lines lose leading and trailing spaces and tabs.
                String trimmed = line.Trim(" \t\n\r".ToCharArray());
                if (!trimmed.StartsWith("var ", StringComparison.Ordinal))
                {
                    _body.AppendLine(trimmed);
                }
            }

            if (TaskModelHelper.doAddDebugBreakCode)
            {
                _body.AppendLine(
                    SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, "debugBreakComplete", "bool"));
                _body.AppendLine("debugBreakComplete = TaskCompleted(\"" + ((IIdentity)taskRef.Task).Oid + "\");");
                _body.AppendLine("if(debugBreakComplete)");
                _body.AppendLine("System.Diagnostics.Debugger.Break();");
            }
        }

        /// <summary>
        /// Builds the call statement: for C# with parameters a and b it yields "M(ref a, ref b,
        /// Service);", with none "M(Service);"; for JScript "M(a, b);".
        /// </summary>
        public string GetMethodCallString(EnumCodeDomCompiler compilerType)
        {
            StringBuilder methodCall = new StringBuilder();
            methodCall.Append(MethodName);
            methodCall.Append("(");

            int count = _parameters.Count;
            for (int pIndex = 0; pIndex < count - 1; pIndex++)
            {
                DiagramClassParameter parameter = _parameters[pIndex];
                if (compilerType == EnumCodeDomCompiler.CSharp)
                {
                    methodCall.Append("ref ");
                }

                methodCall.Append(parameter.Name + ", ");
            }

            // Guards the empty list, where count - 1 is -1 and indexing would throw.
            if (count - 1 >= 0)
            {
                DiagramClassParameter parameter = _parameters[count - 1];
                if (compilerType == EnumCodeDomCompiler.CSharp)
                {
                    methodCall.Append("ref ");
                }

                methodCall.Append(parameter.Name);
            }

            if (compilerType == EnumCodeDomCompiler.JScript)
            {
                methodCall.Append(");");
            }
            else if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                // Service is always the final C# argument, so a separator is needed only if
                // parameters came before it.
                if (count > 0)
                {
                    methodCall.Append(", ");
                }

                methodCall.Append("Service);");
            }

            return methodCall.ToString();
        }

        /// <summary>
        /// Each complete body line is returned with two indent units and a NewLine; a pending
        /// partial line in the buffer is left out, unlike _body.ToString.
        /// </summary>
        public string Body
        {
            get
            {
                StringBuilder body = new StringBuilder();
                foreach (String line in _body.Lines)
                {
                    body.Append(TextLineBuffer.GetIndentString(2));
                    body.Append(line);
                    body.Append(TextLineBuffer.NewLine);
                }

                return body.ToString();
            }
        }

        public void AppendLine()
        {
            _body.Append(TextLineBuffer.NewLine);
        }

        /// <summary>
        /// Writes the definition: the signature with names as they are, the body passed through the
        /// TaskModelHelper routine chosen by compiler type, and a closing return true so a body
        /// that falls through yields true.
        /// </summary>
        public void CreateMethod(DcStringBuilder classString)
        {
            CreateMethodSignature(classString, EnumParameters.SkipLocalVars);

            // Start of method
            classString.AppendLine(TextLineBuffer.GetIndentString(1) + "{");
            // For any other compiler type the body stays empty and only return true is written.
            var body = "";
            if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.CSharp)
                body = TaskModelHelper.StripCsKeyword(Body); 
            else if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.JScript)
                body = TaskModelHelper.StripOutCSharpSyntax(Body); 

            classString.Append(body);

            // return true
            classString.AppendLine(TextLineBuffer.GetIndentString(2) + "return true;");

            // end of method
            classString.AppendLine(TextLineBuffer.GetIndentString(1) + "}");
        }

        /// <summary>
        /// UseLocalVars appends "Param" to each name, so parameter x is declared as xParam. C# ends
        /// with the optional Service parameter and no line break; JScript ends with ") : bool" and
        /// a line break.
        /// </summary>
        public void CreateMethodSignature(DcStringBuilder classString, EnumParameters paramOption)
        {
            if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.JScript)
            {
                classString.Append(TextLineBuffer.GetIndentString(1) + "public function " + MethodName + "(");
            }
            else if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.CSharp)
            {
                classString.Append(TextLineBuffer.GetIndentString(1) + "public static bool " + MethodName + "(");
            }

            String localVarSuffix = string.Empty;
            if (paramOption == EnumParameters.UseLocalVars)
            {
                localVarSuffix = "Param";
            }

            for (int paramIndex = 0; paramIndex < _parameters.Count; paramIndex++)
            {
                DiagramClassParameter parm = _parameters[paramIndex];
                string inOut = null;
                if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.JScript)
                {
                    inOut = "out";
                }
                else if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.CSharp)
                {
                    inOut = "ref";
                }

                classString.Append(SyntaxHelper.Parameter(DiagramScriptClass.CompilerType, inOut,
                    parm.Name + localVarSuffix, parm.Type));

                if (paramIndex < _parameters.Count - 1)
                {
                    classString.Append(", ");
                }
            }

            if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.JScript)
            {
                classString.AppendLine(") : bool");
            }
            else if (DiagramScriptClass.CompilerType == EnumCodeDomCompiler.CSharp)
            {
                if (_parameters.Count > 0)
                {
                    classString.Append(", ");
                }

                classString.Append("IRuleService Service=null)");
            }
        }

        public override void UpdateMethodParameters(Dictionary<string, DiagramClassParameter> dictionaryParameters)
        {
            foreach (DiagramClassParameter parameter in dictionaryParameters.Values)
            {
                // Searches the whole body text, pending line included, at indent 0; a parameter
                // joins only if its name is used there and not yet listed, so this pass adds just
                // the variables the body touches.
                if (SyntaxHelper.IsVariableUsed(_body.ToString(0), parameter.Name) &&
                    !_parameters.Any(p => p.Name == parameter.Name))
                {
                    _parameters.Add(parameter);
                }
            }
        }

        /// <summary>
        /// Emits only this method's definition; unlike the base, it does not visit Children.
        /// </summary>
        public override void CreateMethods(DcStringBuilder classString)
        {
            CreateMethod(classString);
        }

        /// <summary>
        /// In the main method a method section contributes just its call line, indented by Indent.
        /// </summary>
        public override void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            classString.Append(TextLineBuffer.GetIndentString(Indent));
            classString.AppendLine(GetMethodCallString(DiagramScriptClass.CompilerType));
        }
    }
}
