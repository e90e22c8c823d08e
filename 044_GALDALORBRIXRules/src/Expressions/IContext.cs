/*
 * Declares a variable store for expression evaluation. Values are read, tested, bound and unbound
 * by name, and SetValueIfDefined reports through its bool result whether it set one. It also keeps
 * a settable list of using namespaces, and New yields another IContext.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Expressions{
    public interface IContext
    {
        object GetValue(string varName);
        bool TryGetValue(string varName, out object value);
        bool HasVariable(string varName);
        IEnumerable<string> VariableNames { get; }
        void BindVariable(string variableName, object value);
        bool SetValueIfDefined(string varName, object value);
        void UnbindVariable(string varName);
        IList<string> UsingNamespaces { get; set; }
        IContext New();
    }
}
