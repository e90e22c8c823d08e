/*
 * Gives each call argument at most one variable name, taken from the nearest IScriptableObject in
 * its relational parent chain, and keeps names unique across arguments. AddArgument records either
 * a name or null for each argument, and ShouldGenerateVariable then reports whether a name was
 * recorded. The first argument to claim a name keeps it, and later arguments with the same name
 * get null.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;

    /// <summary>
    /// Assigns variable names to arguments passed in a function or method call.
    /// </summary>
    public class ArgumentVariablesGenerator
    {
        private readonly Dictionary<object, string> argumentsVariableNames = new Dictionary<object, string>();
        private readonly HashSet<string> usedNames = new HashSet<string>();

        public bool ShouldGenerateVariable(object argument)
        {
            if (argument == null)
                return false;

            // The argument must have been passed to AddArgument first, because the dictionary
            // indexer throws for an unknown key.
            return this.argumentsVariableNames[argument] != null;
        }

        public void AddArgument(object argument)
        {
            if (argument == null)
                return;

            string variableName = this.CalculateName(argument);

            if (this.argumentsVariableNames.ContainsKey(argument))
                return;

            this.argumentsVariableNames.Add(argument, variableName);
            if (variableName != null)
                this.usedNames.Add(variableName);
        }

        private string CalculateName(object argument)
        {
            var relationalObject = argument as IRelationalObject;
            if (relationalObject == null)
                return null;

            string name = this.GetDefaultName(relationalObject);
            // If two arguments share a scriptable owner whose variable name is beam, the first one
            // gets beam and the second one gets null.
            if (string.IsNullOrWhiteSpace(name) || this.usedNames.Contains(name))
                return null;

            return name;
        }

        private string GetDefaultName(IRelationalObject relationalObject)
        {
            while (relationalObject != null)
            {
                var scriptableObject = relationalObject as IScriptableObject;
                if (scriptableObject != null)
                    return scriptableObject.GetVariableName();
                relationalObject = relationalObject.GetParent();
            }

            return null;
        }
    }
}
