using System;
using System.Text;
using System.Text.RegularExpressions;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.ShipRules.RuleDiagram.Controls.Utilities
{
    /// <summary>
    /// Parses a rule definition that must contain exactly one function. It first removes "//"
    /// comment text, then reads the function's name, parameters and body from what remains.
    /// </summary>
    class ruleInfo
    {
        private const string FUNCTION_STRING = "function";
        
        public string[] FunctionParameters { get; private set; }
        public string FuncName { get; private set; }
        
        Rule     _rule;
        string  _ruleDef; 

        public ruleInfo( Rule rule )
        {
            _rule   = rule;

            var def = new StringBuilder();
            string strRuleDef = rule.RuleDefinition.Trim();

            // Text before each "//" is kept, up to the next line break. The loop stops when no
            // more "//" follows, or when a comment has no line break after it.
            int indexStart = strRuleDef.IndexOf("//");
            int indexEnd = 0;
            int strLen = strRuleDef.Length;
            while (indexEnd >= 0 && indexStart >= indexEnd)
            {
                // add the slice
                string slice = strRuleDef.Substring(indexEnd, indexStart - indexEnd).Trim();
                if (!String.IsNullOrWhiteSpace(slice))
                {
                    def.AppendLine(slice);
                }
                indexEnd = strRuleDef.IndexOf("\n", indexStart);
                indexStart = indexEnd >= 0 ? strRuleDef.IndexOf("//", indexEnd) : -1;
            }
            if (indexEnd >= 0)
            {
                // Text after the last comment is added as it is. When the last comment runs to the
                // end of the text, indexEnd is -1 and that comment is dropped.
                def.Append( strRuleDef.Substring(indexEnd, strLen-indexEnd) );
            }

            _ruleDef = def.ToString();

            FuncName            = GetFunctionName();
            FunctionParameters  = functionParameters();
        }


        private string GetFunctionName()
        {
            // This is a plain substring search, unlike indexOfFunctionDefinition, which matches
            // only the whole word "function".
            int     it          = _ruleDef.IndexOf(FUNCTION_STRING);
            if ( it >= 0 )
            {
                it += FUNCTION_STRING.Length;
                int itp = _ruleDef.IndexOf("(", it);
                return _ruleDef.Substring(it, itp - it).Trim();
            }
            else
            {
                throw new ApplicationException("Funtion not defined");
            }
        }


        private string[] functionParameters()
        {
            string[] str = new string[0];
            int it = indexOfFunctionDefinition();
            int its = _ruleDef.IndexOf('(', it);
            int ite = _ruleDef.IndexOf(')', its);
            // The parameters are the text between the first '(' and ')' after "function", split on
            // commas with empty entries removed. For example "(a, b)" gives "a" and "b", and "()"
            // gives an empty array.
            str = _ruleDef.Substring(its + 1, ite - its - 1).Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < str.Length; i++)
                str[i] = str[i].Trim();

            return (str);
        }

        public string Body()
        {
            string str = _ruleDef;

            int it = indexOfFunctionDefinition();
            int its = _ruleDef.IndexOf('{', it);
            int ite = -1;
            
            // If no '{' is found, the whole definition is returned.
            if ( its > 0 )
            {
                 int indentCount = 1;
                // search for the closing curlybracket
                // with support to check for curly brackets nested within
                // the source code
                for( int i = its + 1; i < _ruleDef.Length; i++ )
                {
                    if ( _ruleDef[i] == '{' )
                        indentCount++;
                    else if ( _ruleDef[i] == '}' )
                        indentCount--;

                    // The count starts at 1 for the opening brace, so reaching 0 marks the
                    // matching closing brace. Braces inside strings are counted too.
                    if ( indentCount == 0 )
                    {
                        ite = i;
                        break;
                    }
                }
       
                if ( ite >= 0 )
                {
                    // The body includes the closing brace but not the opening one.
                    str = _ruleDef.Substring(its + 1, ite - its);
                }
                else
                {
                    // just get the entire text after the first
                    // curly brace up to the end of the string
                    str = _ruleDef.Substring(its + 1);
                }   
            }

            return (str);
        }

        internal bool IsPublic()
        {
            // check for the isPublic attribute to be true
            MatchCollection mc = Regex.Matches( _ruleDef, @"IsPublic\s*=\s*true" );
            return ( mc.Count > 0 );
        }

        private int indexOfFunctionDefinition()
        {
            // Find the beginning of the test definition.
            // Regular expression, use a word boundary to ensure that 'function'
            // is the complete word that we're looking for.
            string pattern = @"\bfunction\b";
            MatchCollection matches = Regex.Matches(this._ruleDef, pattern);

            // found the exact function defintion -- return it
            if (matches.Count == 1)
                return (matches[0].Index);

            // something went wrong, and there were many function definitions found
            if (matches.Count > 1)
            {
                throw new Exception("Multiple functions found in rule " + this._rule.RuleName);
            }
 
            // no items found..
            // something went pretty wrong..
            throw new Exception("Function not found in rule " + this._rule.RuleName);
        }
    }
}
