/*
 * Extends IContext with variable declarations, added by name and type name or as a Vardec, removed
 * by name, and listed in a dictionary keyed by variable name.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Expressions{
    public interface IDeclaredVariableContext : IContext
    {
        void DeclareVariable(string variableName, string typeName);
        void DeclareVariable(Vardec var);
        void UnbindVariableDeclaration(string varName);
        IDictionary<string, Vardec> VariableDeclarations { get; }
    }
}
