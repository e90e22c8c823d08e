/*
 * Read-only view of one binding of a symbol: its target object, kind and documentation.
 */
using System.Xml.Linq;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    public interface IBindingInfo
    {
        SymbolType Type { get; }
        object Binding { get; }
        XElement DocElement { get; }
        string ShortDescription { get; }
        string Details { get; }
    }
}
