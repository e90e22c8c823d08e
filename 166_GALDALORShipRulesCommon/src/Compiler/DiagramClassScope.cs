/*
 * A section that declares variables for the code nested in it. FindVariable looks here before
 * asking enclosing sections, so an inner scope's variable shadows an outer one of the same name.
 * CreateMainMethod declares and initialises each variable not already supplied as a parameter,
 * then emits the children. UpdateMethodParameters offers this scope's variables to nested methods
 * as possible parameters, but only while its own children are visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class DiagramClassScope : DiagramClassSection
    {
        private List<DiagramClassVariable> _variables = new List<DiagramClassVariable>();

        public void AddVariable(DiagramClassVariable variable)
        {
            // A name already present with a type that contains the other as a substring counts as
            // compatible and is not added again: existing "int" and new "int[]" pass, since
            // "int[]" contains "int", while "int" against "bool" throws.
            DiagramClassVariable var = _variables.Find(delegate(DiagramClassVariable v) { return v.Name == variable.Name; });
            if (var is null)
            {
                _variables.Add(variable);
            }
            else
            {
                if(!(var.Type.Contains(variable.Type) || variable.Type.Contains(var.Type))
                    && var.Type != variable.Type ) // doubly checking it is not of same type to omit declare more than once
                {
                    throw new AbortScriptException("Type Mismatch: \"" + variable.Name + ":" + variable.Type + ";\"!\n A variable with Name \"" 
                                                    + var.Name + "\" with type \"" + var.Type + "\" already exists!");
                }
            }
        }

        public List<DiagramClassVariable> Variables
        {
            get => _variables;
            set => _variables = value;
        }

        public override DiagramClassVariable FindVariable(String nameOfVariable)
        {
            for (int varIndex = 0; varIndex < Variables.Count; varIndex++)
            {
                DiagramClassVariable variable = Variables[varIndex];
                if (variable.Name == nameOfVariable)
                {
                    return variable;
                }
            }

            return base.FindVariable(nameOfVariable);
        }

        public override DiagramClassScope GetScope()
        {
            return this;
        }

        public override void CreateMainMethod(DcStringBuilder classString, List<DiagramClassParameter> parameterList)
        {
            // Variables present in parameterList by name are skipped; they arrive as parameters,
            // and a local with a parameter's name would not compile in C#.
            foreach (DiagramClassVariable variable in _variables)
            {
                if (!variable.IsIn(parameterList))
                {
                    classString.AppendLine(TextLineBuffer.GetIndentString(Indent) +
                                           SyntaxHelper.DeclareVariable(DiagramScriptClass.CompilerType, variable.Name, variable.Type));

                    classString.AppendLine(TextLineBuffer.GetIndentString(Indent) +
                                           SyntaxHelper.InitVariable(DiagramScriptClass.CompilerType, variable.Name, variable.Type));
                }
            }

            base.CreateMainMethod(classString, parameterList);
        }

        /// <summary>
        /// Unlike AddVariable(DiagramClassVariable), this adds without checking for an existing
        /// name and returns the new variable.
        /// </summary>
        public DiagramClassVariable AddVariable(string name, string type)
        {
            DiagramClassVariable variableParameter = new DiagramClassVariable
            {
                Name = name,
                Type = type
            };

            Variables.Add(variableParameter);
            return variableParameter;
        }

        /// <summary>
        /// Both AddVariables overloads skip names already present and raise no type error, unlike
        /// AddVariable.
        /// </summary>
        public void AddVariables(List<DiagramClassParameter> parameters)
        {
            foreach (DiagramClassParameter parameter in parameters)
            {
                if (Variables.Find(delegate (DiagramClassVariable v) { return v.Name == parameter.Name; }) is null)
                {
                    Variables.Add(parameter);
                }
            }
        }

        public void AddVariables(List<DiagramClassVariable> variables)
        {
            foreach (DiagramClassVariable variable in variables)
            {
                if (Variables.Find(delegate (DiagramClassVariable v) { return v.Name == variable.Name; }) is null)
                {
                    Variables.Add(variable);
                }
            }
        }

        /// <summary>
        /// Scope variables missing from the dictionary are added so child methods can take them as
        /// parameters; ones already there are checked for a compatible type and then dropped from
        /// this scope, since the dictionary already supplies them.
        /// </summary>
        public override void UpdateMethodParameters(Dictionary<string, DiagramClassParameter> dictionaryParameters)
        {
            List<DiagramClassVariable> matchingVariables = new List<DiagramClassVariable>();
            List<DiagramClassVariable> newVariables = new List<DiagramClassVariable>();

            foreach (DiagramClassVariable variable in _variables)
            {
                if (!dictionaryParameters.Keys.Contains(variable.Name))
                {
                    dictionaryParameters.Add(variable.Name, new DiagramClassParameter(variable, ""));
                    newVariables.Add(variable);
                }
                else
                {
                    DiagramClassParameter existingParameter = dictionaryParameters[variable.Name];
                    if (!(variable.Type.Contains(existingParameter.Type) || existingParameter.Type.Contains(variable.Type)))
                    {
                        throw new AbortScriptException("Type Mismatch: \"" + variable.Name + ":" + variable.Type + ";\"!\n A variable with Name \""
                                                        + existingParameter.Name + "\" with type \"" + existingParameter.Type + "\" already exists!");

                    }
                    matchingVariables.Add(variable);
                }
            }

            // Removal waits until after the loop because changing _variables while enumerating it
            // would throw.
            foreach (DiagramClassVariable variable in matchingVariables)
            {
                _variables.Remove(variable);
            }

            base.UpdateMethodParameters(dictionaryParameters);

            // The names added above are taken out again after the children are visited, so
            // sections outside this scope do not see its variables.
            foreach (DiagramClassVariable variable in newVariables)
            {
                dictionaryParameters.Remove(variable.Name);
            }
        }
    }
}
