using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.ShipRules.Common.Compiler
{
    /// <summary>
    /// Emits a count read such as "Prefix + items.Count;", choosing Length or Count from the
    /// resolved type.
    /// </summary>
    public class DiagramClassCollectionCount : DiagramClassSection
    {
        public string VariableName { get; set; }
        public string Prefix { get; set; }

        public override void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            var read = "Length";
            var variableTokens = VariableName.Split(".".ToCharArray());
            // Only the root of a dotted name such as a.b.c is looked up. The member path is
            // resolved against its type.
            DiagramClassVariable parameter = parameterList.Find(parameter => parameter.Name == variableTokens[0]);
            if (parameter is null)
                parameter = FindVariable(variableTokens[0]); // It found variable in scope
            if (parameter is not null)
            {
                Type parameterType = variableTokens.Length > 1
                    ? DynamicTypeHelper.GetMemberTypeFromAssemblies(parameter.Type, variableTokens)
                    : DynamicTypeHelper.GetTypeFromAssemblies(parameter.Type);
                // Types that implement IList, other than arrays, read Count; everything else, including
                // arrays and types that cannot be resolved, defaults to Length.
                if (parameterType is not null && !parameterType.IsArray && parameterType.GetInterface("IList") == typeof(System.Collections.IList))
                    read = "Count";

                classString.AppendLine(
                    TextLineBuffer.GetIndentString(Indent) +
                    Prefix +
                    VariableName +
                    "." +
                    read + ";");
            }
            else
            {
                // It is during precompilation search so it can be ok the variable is not found, we assume it is from context
                if (parameterList.Count == 0 && RuleService.IsPrecompileMode)
                {
                    // Without a known type, this fetches the value from the execution context and
                    // chooses Length or Count at run time.
                    classString.AppendLine(TextLineBuffer.GetIndentString(Indent) + $"dynamic {VariableName} = Service.TaskExecutionContext[\"{VariableName}\"]; // Assume it's from context");
                    classString.AppendLine(TextLineBuffer.GetIndentString(Indent) + Prefix + VariableName +
                        " is Array? " + VariableName + ".Length: " + VariableName + ".Count;");
                }
                else
                    throw new Exception("Variable \"" + variableTokens[0] + "\" not found, are you missing a declaration?");
            }
            base.CreateMainMethod(classString, parameterList);
        }
    }
}
