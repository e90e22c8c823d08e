/*
 * Turns rule keys into identifiers the rule language accepts, and checks whether a text already is
 * one. MakeLegalToken rewrites the input character by character: it keeps letters, digits and
 * underscores, turns periods into underscores, drops everything else, and capitalises the first
 * letter and any letter after an underscore or a dropped character. IsLegalToken only inspects its
 * input and shares no state with the rewriter.
 */
using System;
using System.Linq;
using System.Text;


namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <remarks>
    /// History:
    /// 
    /// 08/11/2009  - Fixed a bug where improperly formatted rule names with
    /// periods were not getting transformed properly.
    /// </remarks>
    class BRIXToken
    {
        internal BRIXToken() { }

        /// <summary>
        /// Converts a RuleKey to a token that's compatible with the language syntax
        /// </summary>
        public static string MakeLegalToken(string input)
        {
            // first_character stays true until a letter or underscore is emitted, so leading
            // digits and symbols are dropped and leading periods each add an underscore: ".a"
            // becomes "_A". first_underscore marks that the next letter is upper-cased.
            bool first_character = true;
            bool first_underscore = true;

            System.Text.StringBuilder sb = new StringBuilder(input.Length);
            char c;
            foreach (char cs in input)
            {
                c = cs;
                if (first_character)
                {
                    if (char.IsLetter(c))
                    {
                        sb.Append(char.ToUpper(c));
                        first_character = false;
                        first_underscore = false;
                    }
                    else if (c == '_')
                    {
                        sb.Append(c);
                        first_character = false;
                        first_underscore = true;
                    }
                    else if (c == '.')
                        sb.Append('_');

                    // Every character before the first letter or underscore ends here, whether it
                    // was appended or dropped.
                    continue;
                }

                if (char.IsLetter(c))
                {
                    if(first_underscore)
                        sb.Append(char.ToUpper(c));
                    else
                        sb.Append(c);
                    first_underscore = false;
                    continue;
                }

                if (char.IsDigit(c))
                {
                    sb.Append(c);
                    continue;
                }

                if(c == '_')
                {
                    sb.Append(c);
                    first_underscore = true;
                    continue;
                }

                // Unlike an underscore, a period does not capitalise the next letter: "my
                // rule.name" becomes "MyRule_name".
                if (c == '.')
                {
                    sb.Append('_');
                    continue;
                }

                // Any other character, such as a space or hyphen, is dropped but capitalises the
                // next letter, so "net-pay" gives "NetPay".
                first_underscore = true;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks that the rawInput has no characters except letters, digits and _ and it
        /// starts with a letter or _.
        /// </summary>
        public static bool IsLegalToken(string rawInput)
        {
            bool is_legal = true;
            bool first_char = true;
            // Surrounding whitespace is ignored, and an empty or all-whitespace input returns true
            // because the loop never runs.
            string tmp = rawInput.Trim();

            foreach (char c in tmp)
            {
                // Each character must earn is_legal again, and the first failure stops the loop
                // with false, so "9ab" is rejected.
                is_legal = false;
                if (first_char)
                {
                    if (char.IsLetter(c) || c == '_')
                        is_legal = true;
                    first_char = false;
                    if (!is_legal)
                        break;
                    continue;
                }

                if (char.IsLetterOrDigit(c) || c == '_')
                    is_legal = true;

                if (!is_legal)
                    break;
            }

            return is_legal;
        }
       
    }
}
