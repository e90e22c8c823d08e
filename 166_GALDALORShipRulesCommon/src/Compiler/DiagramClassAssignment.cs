/*
 * Emits one generated statement that reads a variable through a cast to that variable's declared
 * type, then lets any child sections emit theirs.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassAssignment : DiagramClassSection
    {
        public string VariableName { get; set; }
        public string Prefix { get; set; }
        public string Postfix { get; set; }

        public override void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            // A parameter of this name wins over scope variables; only when no parameter matches
            // does the lookup walk the enclosing scopes through FindVariable.
            DiagramClassParameter parameter =
                parameterList.Find(delegate(DiagramClassParameter variable) { return variable.Name == VariableName; });

            string variableType = null;
            if (parameter is null)
            {
                DiagramClassVariable variable = FindVariable(VariableName);
                if (variable is not null)
                {
                    variableType = variable.Type;
                }
                else
                {
                    // Outside precompile mode an unresolved name aborts generation, since no type
                    // is known to write the cast with.
                    if (RuleService.IsPrecompileMode)
                        variableType = "dynamic /*DSC*/";  // Typing it as dynamic so intellisese won't complain during precompilation
                    else
                        throw new Exception("Error generating code! CreateMainMethod \"" + VariableName + "\" not found in parameter list,\n are you missing a variable declaration ?");
                }
            }
            else
            {
                variableType = parameter.Type;
            }

            // Output is the indent, Prefix, the cast text SyntaxHelper.Cast gives for the resolved
            // type, then Postfix; Prefix and Postfix carry everything around the cast as they are.
            classString.AppendLine(
                TextLineBuffer.GetIndentString(Indent) +
                Prefix +
                SyntaxHelper.Cast(DiagramScriptClass.CompilerType, variableType) +
                Postfix);
            base.CreateMainMethod(classString, parameterList);
        }
    }
}
