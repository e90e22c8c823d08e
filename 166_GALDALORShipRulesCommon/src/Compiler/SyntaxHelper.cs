/*
 * Generates fragments of source text for the rule code generators, choosing C# or JScript syntax
 * from an EnumCodeDomCompiler value, and scans script text for comments and variables. The emit
 * methods are independent string builders, except that DeclareProperty uses
 * CreateMetaDataAttributes and CreateConditionalSetter, and InitVariable uses
 * GetVariableDefaultValue. The scanning methods strip comments with StripComments and then split
 * the text on fixed separator sets rather than parsing it. Most emit methods return null or an
 * empty string for VB, which has no branch there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GALDALOR.ShipRules.Common.Compiler
{
    /// <summary>
    /// Helper class to convert data between different scripting languages context.
    /// For example: SyntaxHelper.Inherit(codeEvaluatorInterface.Compiler) 
    /// returns "extends" if the sourceCompiler is in the context of JScript and returns " : " if C#.
    /// </summary>
    public class SyntaxHelper
    {
        #region methods

        /// <summary>
        /// Context sensitive "inherit" keyword.
        /// </summary>
        /// <param name="compilerType"></param>
        /// <returns></returns>
        public static string Inherit(EnumCodeDomCompiler compilerType)
        {
            // Stays null for VB. The JScript text is padded with spaces so it can sit straight
            // between the class name and the base name.
            string returnString = null;

            if (compilerType == EnumCodeDomCompiler.CSharp)
                returnString = " : ";
            else if (compilerType == EnumCodeDomCompiler.JScript)
                returnString = " extends ";

            return returnString;
        }

        /// <summary>
        /// Context sensitive "variable declaration" for a narrow set of variable declaration usage.
        /// </summary>
        /// <param name="compilerType"></param>
        /// <param name="varName"></param>
        /// <param name="varType"></param>
        /// <returns></returns>
        public static string DeclareVariable(EnumCodeDomCompiler compilerType, string varName, string varType)
        {
            string returnString = null;

            // Example for varName x and varType double: C# gives "double x;", JScript gives "var
            // x:double;", and VB gets null.
            if (compilerType == EnumCodeDomCompiler.CSharp)
                returnString = varType + " " + varName + ";";
            else if (compilerType == EnumCodeDomCompiler.JScript)
                returnString = "var " + varName + ":" + varType + ";";

            return returnString;
        }

        public static string Cast(EnumCodeDomCompiler compilerType, string varType)
        {
            // Starts as an empty string, unlike the other emit methods, so JScript and VB get a
            // cast that can be put before an expression without changing it. C# with double gives
            // "(double)".
            string returnString = "";

            if (compilerType == EnumCodeDomCompiler.CSharp)
                returnString = "(" + varType + ")";
            else if (compilerType == EnumCodeDomCompiler.JScript) //no casting in javascript
                returnString = "";

            return returnString;
        }

        public static string InitVariable(EnumCodeDomCompiler compilerType, string varName, string varTypeName)
        {
            string returnString = "";

            // Only C# is handled; JScript and VB get an empty text.
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                Type targetType = DynamicTypeHelper.GetTypeFromAssemblies(varTypeName);
                // New on an enum type yields its zero value, so an enum field gets a typed
                // initializer naming the full type. A name that no loaded assembly resolves gives
                // null and goes to the default-value branch.
                if (targetType != null && targetType.IsEnum) //this is an enum - number would not work, need typesafe enum
                {
                    returnString = varName + " = new " + targetType.FullName + "();";
                }
                else
                {
                    // Example: varName count and varTypeName Int32 give "0", so the result is
                    // "count = 0;".
                    string varValue = GetVariableDefaultValue(varTypeName);
                    returnString = varName + " = " + varValue + ";";
                }
            }

            return returnString;
        }
        public static string GetVariableDefaultValue(string varType)
        {
            // Returns C# literal text, not values; a null type name yields "null".
            if (varType == null)
                return "null";

            string returnString = "null";

            // Matching is by spelling only: the keyword, the short name, or a name with the
            // qualified suffix, so System.Double gives "0.0", and any name ending in Int16, Int32
            // or Int64 gives "0". Names outside these four groups, for example a class name, keep
            // "null".
            if (varType == "double" || varType == "Double" || varType.EndsWith(".Double"))
            {
                returnString = "0.0";
            }
            else if (varType == "int" || varType.EndsWith("Int16") || varType.EndsWith("Int32") || varType.EndsWith("Int64"))
            {
                returnString = "0";
            }
            else if (varType == "string" || varType == "String" || varType.EndsWith(".String"))
            {
                // Two quote characters, which is the C# empty-string literal.
                returnString = @"""""";
            }
            else if (varType == "bool" || varType == "Boolean" || varType.EndsWith(".Boolean"))
            {
                returnString = "false";
            }

            return returnString;
        }

        public static string DeclareProperty(EnumCodeDomCompiler compilerType, string varName, string varType, string varValue, string minValue, string maxValue, string typeName, List<string> metaData, bool notifyPropertyChanged)
        {
            // VB has no branch and gets null.
            string returnString = null;

            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                StringBuilder sb = new StringBuilder();
                // The backing field is the property name with a leading underscore, so Length gets
                // _Length.
                string priVar = "_" + varName;
                // An empty varValue leaves the field without an initializer, so it starts at the
                // C# default for its type.
                if (!string.IsNullOrEmpty(varValue))
                {
                    sb.AppendLine("\t\tprivate " + varType + " " + priVar + " = " + varValue + ";");
                }
                else
                {
                    sb.AppendLine("\t\tprivate " + varType + " " + priVar + ";");
                }
                // Attributes are placed after the field and before the property header, so they
                // apply to the property.
                sb.Append(CreateMetaDataAttributes(metaData));
                sb.AppendLine("\t\tpublic " + varType + " " + varName);
                sb.AppendLine("\t\t{");

                //getter
                sb.AppendLine("\t\t\tget { return " + priVar + "; }");

                //setter
                sb.AppendLine("\t\t\tset");
                sb.AppendLine("\t\t\t{");

                // Limits are applied only when at least one is given and the type is numerical.
                // For any other type they are dropped without a check. CreateConditionalSetter
                // relies on this guard to get at least one limit.
                if (!string.IsNullOrWhiteSpace(minValue) || !string.IsNullOrWhiteSpace(maxValue))
                {
                    //Property with min and/or max limitations
                    if (PropertyAttributesHelper.IsNumericalType(varType))
                    {
                        //range checks
                        sb.Append(CreateConditionalSetter(varName, minValue, maxValue, typeName));
                    }
                }

                // The store comes after the range check, so an out-of-range value throws before
                // the field changes.
                sb.AppendLine("\t\t\t\t" + priVar + " = value;");

                // The generated class or its base must provide RaisePropertyChanged(string). It
                // runs after the store, so handlers see the new value.
                if (notifyPropertyChanged)
                {
                    // raise property changed notification
                    sb.AppendLine("\t\t\t\tRaisePropertyChanged(\"" + varName + "\");");
                }

                //setter end
                sb.AppendLine("\t\t\t}");

                sb.AppendLine("\t\t}");

                // Example: Length, double, value 1.0, min 0, no max and no notification give
                // "private double _Length = 1.0;" and a property whose setter throws for value <=
                // 0 and otherwise stores into _Length.
                returnString = sb.ToString();
            }
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                // JScript gets only a public typed field; value, limits, metadata and notification
                // are ignored.
                returnString = "\t\tpublic var " + varName + ":" + varType + ";";
            }

            return returnString;
        }

        public static string Parameter(EnumCodeDomCompiler compilerType, string refInOut, string varName, string varType)
        {
            string returnString = null;

            // refInOut is written first, followed by a space even when it is empty. Arguments ref,
            // x and double give "ref double x" in C# and "ref x:double" in JScript.
            if (compilerType == EnumCodeDomCompiler.CSharp)
                returnString = refInOut + " " + varType + " " + varName;
            else if (compilerType == EnumCodeDomCompiler.JScript)
                returnString = refInOut + " " + varName + ":" + varType;

            return returnString;
        }

        public static string Namespace(EnumCodeDomCompiler compilerType, string nameSpace)
        {
            string returnString = null;

            // C# gets an empty prefix and JScript gets the namespace plus a dot, for example
            // "Rules."; VB gets null.
            if (compilerType == EnumCodeDomCompiler.CSharp)
                returnString = "";
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                returnString = nameSpace + ".";
            }

            return returnString;
        }

        public static string Using(EnumCodeDomCompiler compilerType, string nameSpace)
        {
            string returnString = null;

            // System.Linq becomes "using System.Linq;" in C# and "use namespace System.Linq;" in
            // JScript.
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                returnString = "using " + nameSpace + ";";
            }
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                returnString = "use namespace " + nameSpace + ";";
            }

            return returnString;
        }

        private static string CreateMetaDataAttributes(IEnumerable<string> metaData)
        {
            // metaData comes here as a list of "key(value)" entries, i.e. MD_Color(#FFF200)
            IEnumerable<string> toAttributes = metaData
                .Select(element => metaDataPattern.Match(element))
                .Where(match => match.Success && match.Groups.Count == 3)
                .Select(match => string.Format(TAB2 + "[@{0}(\"{1}\")]\r\n", match.Groups[1], match.Groups[2]));

            // Empty when nothing matched, so DeclareProperty adds no attribute text.
            return string.Join("", toAttributes);
        }

        /// <summary>
        /// Emits C# statements for the setter body. minValue and maxValue are pasted in as source
        /// text, so they must be valid C# expressions for the property type.
        /// </summary>
        private static string CreateConditionalSetter(string varName, string minValue, string maxValue, string typeName)
        {
            StringBuilder sb = new StringBuilder();

            // Opens a C# string expression that joins in value.ToString(). Each branch below
            // appends its limits, closes the quote and adds ");", so the same text completes both
            // the Console.WriteLine call and the ArgumentException constructor.
            string setterThrowText = "\"Error setting value to " + typeName + "." + varName + " property. Value  =  \"+value.ToString()+\"";

            if (!string.IsNullOrWhiteSpace(minValue) && !string.IsNullOrWhiteSpace(maxValue))
            {
                // Both limits are exclusive: with min 0 and max 10, a value of 0 or 10 throws and
                // 5 is stored.
                sb.AppendLine(TAB4 + "if(value <= " + minValue + " || value >= " + maxValue + ")");
                sb.AppendLine(TAB4 + "{");
                setterThrowText = setterThrowText + " Min = " + minValue + ", Max = " + maxValue + "\");";
                sb.AppendLine(TAB5 + "Console.WriteLine(" + setterThrowText);
                sb.AppendLine(TAB5 + "throw new ArgumentException(" + setterThrowText);
                sb.AppendLine(TAB4 + "}");
            }
            else if (!string.IsNullOrWhiteSpace(minValue) && string.IsNullOrWhiteSpace(maxValue))
            {
                sb.AppendLine(TAB4 + "if(value <= " + minValue + ")");
                sb.AppendLine(TAB4 + "{");
                setterThrowText = setterThrowText + " Min = " + minValue + "\");";
                sb.AppendLine(TAB5 + "Console.WriteLine(" + setterThrowText);
                sb.AppendLine(TAB5 + "throw new ArgumentException(" + setterThrowText);
                sb.AppendLine(TAB4 + "}");
            }
            else
            {
                // Reached only when maxValue alone is set, because DeclareProperty calls this
                // method only when at least one limit is non-blank.
                sb.AppendLine(TAB4 + "if(value >= " + maxValue + ")");
                sb.AppendLine(TAB4 + "{");
                setterThrowText = setterThrowText + " Max = " + maxValue + "\");";
                sb.AppendLine(TAB5 + "Console.WriteLine(" + setterThrowText);
                sb.AppendLine(TAB5 + "throw new ArgumentException(" + setterThrowText);
                sb.AppendLine(TAB4 + "}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Blanks comments with spaces instead of removing them, so the result keeps the input's
        /// length and character positions. A null script gives an empty string.
        /// </summary>
        public static string StripComments(string script)
        {
            if (script == null)
                return string.Empty;

            bool blockComment = false;
            bool lineComment = false;

            char[] scriptChars = script.ToCharArray();
            // The loop stops one short of the end because it looks ahead at i + 1, so the last
            // character is never blanked.
            for (int i = 0; i < scriptChars.Length - 1; i++)
            {
                // Markers are recognised by character alone and string literals are not tracked,
                // so a // inside quotes also starts a line comment.
                if (scriptChars[i] == '/' && !blockComment && !lineComment)
                {
                    if (scriptChars[i + 1] == '/')
                        lineComment = true;
                    if (scriptChars[i + 1] == '*')
                        blockComment = true;
                }

                // The newline that ends a line comment clears the flag before the blanking step
                // below, so it survives and line breaks stay intact.
                if (lineComment)
                {
                    if (scriptChars[i] == '\r' || scriptChars[i] == '\n')
                        lineComment = false;
                }

                // Both closing characters are blanked here, because the flag is cleared before the
                // general blanking step.
                if (blockComment && (scriptChars[i] == '*' && scriptChars[i + 1] == '/'))
                {
                    blockComment = false;
                    scriptChars[i] = ' ';
                    scriptChars[i + 1] = ' ';
                }

                if (blockComment || lineComment)
                    scriptChars[i] = ' ';
            }

            // Example: "a=1; // b\nc=2;" becomes "a=1;" followed by five spaces, then "\nc=2;".
            return new string(scriptChars);
        }

        public static bool IsVariableUsed(string scriptParam, string variableName)
        {
            // Matches whole tokens case-sensitively after splitting on whitespace, operators,
            // punctuation and quotes. Because "." is a separator, obj.count counts as a use of
            // count, while counter does not.
            string script = StripComments(scriptParam);


            string separators = " !<>.,(){}[]&%|#-+=/*:;^?\"\n\r\t";
            string[] parts = script.Split(separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries); 

            foreach (string s in parts)
            {
                if (s.Trim(separators.ToCharArray()) == variableName)
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Adds to variables each typed "var name:type" found between semicolons. Entries already
        /// in the caller's list also block a duplicate name.
        /// </summary>
        public static void ParseScriptVariables(string scriptParam, List<DiagramClassVariable> variables)
        {
            string[] lines = StripComments(scriptParam).Split(";".ToCharArray());
            foreach (string s in lines)
            {
                if (s.Contains("var "))
                {
                    // Splitting on "var " can leave pieces before or between declarations. Each
                    // piece is still parsed, and pieces without a name or type are dropped below.
                    string[] varParts = s.Split(new string[] { "var " }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string varPart in varParts)
                    {
                        DiagramClassVariable jsParam = new DiagramClassVariable();
                        char[] separator = ":".ToCharArray();
                        // Only the first two colon-separated parts are used, as name and type,
                        // each trimmed of quotes and whitespace. Example: "var a:double; var b;"
                        // adds a with type double, while b has no type and is skipped.
                        string[] varNameType = varPart.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 0; i < varNameType.Length; i++)
                        {
                            string tmp = varNameType[i].TrimStart(separator).TrimEnd(separator);
                            if (i == 0)
                                jsParam.Name = tmp.Trim("\"\n\r\t ".ToCharArray());
                            else if (i == 1)
                                jsParam.Type = tmp.Trim("\"\n\r\t ".ToCharArray());
                        }

                        //exclude dups
                        if (jsParam.Name != null &&
                            jsParam.Name.Length > 0 &&
                            jsParam.Type != null &&
                            jsParam.Type.Length > 0 &&
                            variables.Find(v => v.Name == jsParam.Name) == null)
                        {
                            variables.Add(jsParam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects identifiers that are not yet in the result and not in excludeVariables.
        /// scriptParam must not be null, since Contains is called on it before comments are
        /// stripped.
        /// </summary>
        public static List<string> FindUsedScriptVariables(string scriptParam, List<DiagramClassVariable> excludeVariables)
        {
            List<string> temp = new List<string>();

            // A script that contains a RunLinkCompiled call returns an empty list.
            if (!scriptParam.Contains(".RunLinkCompiled("))
            {// Prevents from breaking on sub scripts. Quite conservatively checks an other tags, would be enough without if statement also.

                string[] lines = StripComments(scriptParam).Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in lines)
                {
                    // Declaration lines are skipped, so names are not collected from the line that
                    // declares them.
                    if (!s.Contains("var ") && !s.StartsWith("//"))
                    {
                        string[] separatorVariable = new string[] { "=", "if ", "(", ")", ";", "!" };
                        string[] varParts = s.Split(separatorVariable, StringSplitOptions.RemoveEmptyEntries);
                        // Lines that split into only one piece, such as "return x", add nothing.
                        if (varParts.Length > 1)
                        {
                            foreach (string varPart in varParts)
                            {
                                string[] varBodySeparator = new string[] { ".", " ", "+", "-" };
                                string[] varBody = varPart.Split(varBodySeparator, StringSplitOptions.RemoveEmptyEntries);
                                // Only the first token of each piece is taken. Example: "total =
                                // width + height;" splits into "total " and " width + height",
                                // giving total and width but not height.
                                string variable = varBody.FirstOrDefault();
                                if (variable != null)
                                {
                                    // The check below rejects single-character names, names
                                    // starting with a digit or a quote, a fixed set of keywords,
                                    // and names starting with MELVENIX. Some keyword checks ignore
                                    // case, while Environment, for and new are matched
                                    // case-sensitively.
                                    variable = variable.Trim();

                                    // 2nd check: exlude constants or system args
                                        if ((variable.Length > 1 && !char.IsDigit(variable[0])
                                                && !variable.Equals("double", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("int", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("false", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("true", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("null", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("Console", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("Environment")
                                                && !variable.Equals("for")
                                                && !variable.Equals("new")
                                                && !variable.StartsWith("MELVENIX")
                                                && !variable.StartsWith("\"", StringComparison.OrdinalIgnoreCase)
                                                && !variable.Equals("if", StringComparison.OrdinalIgnoreCase)))
                                    {
                                        variable = variable.Trim();

                                        if (!temp.Contains(variable))
                                        {// 3rd check: exclude duplicates...

                                            // excludeVariables is matched on exact Name.
                                            if (!excludeVariables.Any(p => p.Name == variable))
                                            {// 4th added and last check: Exclude "onewheeltest" style variables defined in the diagram

                                                temp.Add(variable.Trim());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return temp;
        }

        public static string GetTextFromBool(EnumCodeDomCompiler compilerType, bool value)
        {
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                return value ? "true" : "false";
            }
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                // JScript gets lowercase text here; VB falls through to bool.ToString(), which
                // gives "True" or "False".
                return value ? "true" : "false";
            }
            else
            {
                return value.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Indentation for generated C#: two tabs for class members, four for setter statements and
        /// five inside the generated if block.
        /// </summary>
        private const string TAB2 = "\t\t";
        private const string TAB4 = TAB2 + TAB2;
        private const string TAB5 = TAB4 + "\t";
        /// <summary>
        /// The key is matched lazily up to the first "(" and the value greedily up to the last ")",
        /// so MD_Note(a(b)) gives key Note and value a(b). The pattern is not anchored, so text
        /// before MD_ is ignored.
        /// </summary>
        private static readonly Regex metaDataPattern = new Regex(@"MD_(.+?)\((.*)\)");
    }
}
