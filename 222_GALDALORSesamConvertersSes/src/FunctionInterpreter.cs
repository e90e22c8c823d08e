/*
 * Turns one parsed function-prototype node from the grammar into a Function. It reads the name
 * from the first child and walks the chain of parameter nodes under the third child. Parameters
 * joined by the '//@' rule are glued into one argument; each other separator closes the current
 * argument. The pending text lives in a field, so each call from SesParser uses a new interpreter.
 */
using com.calitha.goldparser;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Converters.Ses {
    public class FunctionInterpreter {
        /// <summary>
        /// Text of the argument being built. It grows across '//@' pieces and is reset to empty
        /// after each argument is added.
        /// </summary>
        private string currentArgument = "";

        public Function ParseFunction(NonterminalToken token) {
            var functionName = GetFunctionName(token);

            List<Argument> arguments = new List<Argument>();
            // Child 0 is the function id, child 1 the opening parenthesis, and child 2 the
            // parameter chain.
            ParseParams(arguments, (NonterminalToken)token.Tokens[2]);

            return new Function(functionName, arguments);
        }

        private static string GetFunctionName(NonterminalToken token) {
            return ((NonterminalToken)token.Tokens[0]).Tokens[0].ToString();
        }

        /// <summary>
        /// Each Params node holds a param, a separator and the next Params. One child means it is
        /// the last param, and zero children means an empty list, which adds nothing. For a //@ b ,
        /// c the loop adds "ab", then "c".
        /// </summary>
        private void ParseParams(ICollection<Argument> arguments, NonterminalToken token) {
            while (true) {
                if (token.Tokens.Length == 0)
                    break;

                var paramName = GetParamName(token);
                if (IsPartOfArgumentName(token)) {
                    currentArgument += paramName;
                } else {
                    currentArgument += paramName;
                    arguments.Add(new Argument(currentArgument));
                    currentArgument = string.Empty;
                }

                if (!IsNotLast(token))
                    break;

                // Moves to the nested Params node past the separator.
                token = (NonterminalToken)token.Tokens[2];
            }
        }

        private static bool IsNotLast(NonterminalToken token) {
            return token.Tokens.Length > 1;
        }

        private static bool IsPartOfArgumentName(NonterminalToken token) {
            return token.Rule.Id == (int)RuleConstants.RULE_PARAMS_DIVDIVAT;
        }

        private static string GetParamName(NonterminalToken token) {
            // Reads the UserObject that SesParser's reduce handler set on the param node, which is
            // the value subtree. It then takes that subtree's first token's text and removes every
            // double quote.
            return Regex.Replace(((NonterminalToken)((NonterminalToken)token.Tokens[0]).UserObject).Tokens[0].ToString(), "\"", "");
        }
    }
}
