/*
 * Kinds of suggestion; SymbolType values map onto these by case-insensitive name.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion
{
    public enum CompletionItemType
    {
        Namespace,
        Type,
        Property,
        Field,
        Method,
        Variable,
        Keyword,
        Constructor
    }
}
