using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace GALDALOR.Commons.Plugin.Service.Utils
{
    /// <summary>
    /// A name scripts can use as a variable: a letter, '_' or '$' followed by letters, digits,
    /// '_' or '$', and no JavaScript keyword. An empty name is left to [Required].
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JavascriptNameValidationAttribute : ValidationAttribute
    {
        private static readonly Regex Identifier = new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]*$");

        private static readonly HashSet<string> Keywords = new HashSet<string>
        {
            "break", "case", "catch", "class", "const", "continue", "debugger", "default", "delete", "do", "else",
            "enum", "export", "extends", "false", "finally", "for", "function", "if", "import", "in", "instanceof",
            "new", "null", "return", "super", "switch", "this", "throw", "true", "try", "typeof", "var", "void",
            "while", "with", "let", "static", "yield"
        };

        public override bool IsValid(object value)
        {
            var name = value as string;
            return string.IsNullOrEmpty(name) || (Identifier.IsMatch(name) && !Keywords.Contains(name));
        }

        public static bool IsKeyword(string name) => Keywords.Contains(name);
    }
}
