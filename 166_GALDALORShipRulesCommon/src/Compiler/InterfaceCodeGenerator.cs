/*
 * Turns a rule interface model into source text for a runtime compiler: a using block, then the
 * generated code for each class or enum type. GenerateCode writes the usings and hands each type
 * to ClassBuilder or EnumBuilder. Both append to the same StringBuilder and share the static
 * NotifyPropertyChanged flag, which GenerateCode sets before building anything. A class gets its
 * property declarations, metadata members, optional change notification, metadata attribute
 * classes and a typed List wrapper. An enum gets its members plus a typed List wrapper. Namespace
 * blocks and List wrappers are emitted only for the C# option, and enums also have a JScript array
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Linq;
using System.Text;

using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.ShipRules.Common.Compiler
{
    public class InterfaceCodeGenerator
    {
        /// <summary>
        /// NotifyPropertyChangedFlag.
        /// </summary>
        public static bool NotifyPropertyChanged
        {
            // Because the property is static, every caller shares one value, and a direct
            // ClassBuilder call uses whatever the most recent GenerateCode call stored.
            get;
            private set;
        }

        /// <summary>
        /// Generate code.
        /// </summary>
        /// <param name="ruleInterface"></param>
        /// <param name="compilerOption"></param>
        /// <param name="usingNamespaces"></param>
        /// <param name="notifyPropertyChanged"></param>
        /// <returns></returns>
        public static string GenerateCode(RuleInterface ruleInterface, EnumCodeDomCompiler compilerOption, List<string> usingNamespaces, bool notifyPropertyChanged = false)
        {
            // Stored before the loop because ClassBuilder reads this property, not a parameter, to
            // decide on the INotifyPropertyChanged base, the event members and the flag it passes
            // to SyntaxHelper.DeclareProperty.
            NotifyPropertyChanged = notifyPropertyChanged;

            var script = new StringBuilder();

            // System.ComponentModel is emitted first because the generated INotifyPropertyChanged,
            // PropertyChangedEventHandler and PropertyChangedEventArgs names come from it; the
            // caller's namespaces follow in list order, duplicates included.
            script.AppendLine(SyntaxHelper.Using(compilerOption, "System.ComponentModel"));
            foreach (var ruleNameSpace in usingNamespaces)
            {
                script.AppendLine(SyntaxHelper.Using(compilerOption, ruleNameSpace));
            }

            script.AppendLine();

            // Output follows the enumeration order of the Types dictionary's values, and a type
            // that is neither a RuleInterfaceClass nor a RuleInterfaceEnum produces no output.
            foreach (RuleInterfaceType ruleClassToBuild in ruleInterface.Types.Values)
            {
                var myClass = ruleClassToBuild as RuleInterfaceClass;
                if (myClass != null)
                {
                    ClassBuilder(compilerOption, script, myClass, usingNamespaces);
                }
                else
                {
                    var myEnum = ruleClassToBuild as RuleInterfaceEnum;
                    if (myEnum != null)
                    {
                        EnumBuilder(compilerOption, script, myEnum, usingNamespaces);
                    }
                }
            }

            return script.ToString();
        }

        /// <summary>
        /// Construct the class.
        /// </summary>
        /// <param name="compilerType"></param>
        /// <param name="script"></param>
        /// <param name="ruleClass"></param>
        /// <param name="usingNamespaces"></param>
        public static void ClassBuilder(EnumCodeDomCompiler compilerType, StringBuilder script, RuleInterfaceClass ruleClass, List<string> usingNamespaces)
        {
            if (ruleClass == null)
            {
                return;
            }

            // A null or empty namespace falls back to "Scripting", and that one name feeds both
            // the namespace block and SyntaxHelper.Namespace.
            string ruleClassNameSpace = "Scripting";
            if (!string.IsNullOrEmpty(ruleClass.Namespace))
            {
                ruleClassNameSpace = ruleClass.Namespace;
            }

            // Only C# output is wrapped in a namespace block; the closing brace at the end of the
            // method is guarded by the same test, so the two must change together.
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                script.AppendLine("namespace " + ruleClassNameSpace);
                script.AppendLine("{");
            }

            string className = ruleClass.TypeName;
            script.AppendLine("\t[Serializable]");
            // The header is written with Append so the optional base interface can follow on the
            // same line before AppendLine ends it.
            script.Append("\tpublic class " + SyntaxHelper.Namespace(compilerType, ruleClassNameSpace) + className);
            if (NotifyPropertyChanged)
            {
                script.Append(SyntaxHelper.Inherit(compilerType) + "INotifyPropertyChanged");
            }
            script.AppendLine();
            script.AppendLine("\t{");

            // The member declarations iterate AllProperties, whereas the metadata attribute
            // classes further down iterate Properties.
            foreach (RuleInterfaceClass.Property property in ruleClass.AllProperties)
            {
                Vardec v = property;
                string varName = v.VarName;
                string publicPrefix = v.IsPublic ? "public" : "private";

                if (!v.IsArray)
                {
                    // TrimString flattens the comment to a single line so that one // prefix
                    // covers all of it.
                    string comment = TrimString(v.Comment);

                    string defaultValue = "";
                    if (v.DefaultValue != null)
                    {
                        defaultValue = v.DefaultValue.ToString();
                        // Only spaces are stripped from the default value; tabs or line breaks
                        // inside it reach DeclareProperty unchanged.
                        defaultValue = defaultValue.TrimStart(" ".ToCharArray());
                        defaultValue = defaultValue.TrimEnd(" ".ToCharArray());
                    }

                    if (!string.IsNullOrEmpty(comment))
                    {
                        script.AppendLine("\t\t//" + comment);
                    }

                    // Min and Max are read from attributes written as Min(...) and Max(...), and
                    // each is an empty string when absent; every attribute expression containing
                    // MD_ is passed on as metadata.
                    var minValue = PropertyAttributesHelper.GetPropertyAttributeValue(property, "Min");
                    var maxValue = PropertyAttributesHelper.GetPropertyAttributeValue(property, "Max");
                    var metaDataAttributes = PropertyAttributesHelper.FindAttributeExpressionsWithString(property, PropertyAttributesHelper.metaDataPrefix);
                    script.Append(SyntaxHelper.DeclareProperty(compilerType, varName, v.VarTypeName, defaultValue, minValue, maxValue, className, metaDataAttributes, NotifyPropertyChanged));
                }
                else
                {
                    // An array becomes a plain field rather than a property. Only the last
                    // dot-separated segment of the type name is kept, and everything from the
                    // first '[' is replaced by "[]": "Ns.Sample[5]" gives "Sample[5]" and then
                    // "Sample[]".
                    string[] tokens = v.VarTypeName.Split(".".ToCharArray());
                    string typeName = tokens[tokens.Count() - 1];  // Because of sample result Class

                    string comment = TrimString(v.Comment);

                    var arrayType = typeName.Split("[".ToCharArray())[0] + "[]";

                    if (!string.IsNullOrEmpty(comment))
                    {
                        script.AppendLine("   //" + comment);
                    }

                    // The IsPublic flag is applied only in this branch; DeclareProperty above is
                    // not given it.
                    script.AppendLine("\t" + publicPrefix + SyntaxHelper.DeclareVariable(compilerType, varName, arrayType) + ";");
                }
            }

            // Boolean ToString yields "True" or "False", so ToLower is needed to form a valid C#
            // literal.
            script.AppendLine("\t\tprivate bool _isMetaDataClass = " + ruleClass.IsMetaDataClass.ToString().ToLower() + ";");
            script.AppendLine("\t\tpublic bool IsMetaDataClass() { return _isMetaDataClass; }\n");

            // The reference text is placed between quotes as it stands, without escaping.
            script.AppendLine("\t\tprivate string _metaDataReference = \"" + ruleClass.MetaDataReference + "\";");
            script.AppendLine("\t\tpublic string GetMetaDataReference() { return _metaDataReference; }\n");

            // With the flag on, the class gets the event and a RaisePropertyChanged helper that
            // invokes the event only when it has subscribers.
            if (NotifyPropertyChanged)
            {
                script.AppendLine("\t\tpublic event PropertyChangedEventHandler PropertyChanged;");

                // RaisePropertyChanged
                script.AppendLine("\t\tprotected void RaisePropertyChanged(String pname)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tif (this.PropertyChanged != null)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tthis.PropertyChanged(this, new PropertyChangedEventArgs(pname));");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t}");
            }

            // The class closes here, so the attribute and List classes below are its siblings
            // inside the same namespace block.
            script.AppendLine("\t};");
            // Class Attributes - MetaData generation
            if (ruleClass.IsMetaDataClass)
            {
                // For a metadata class, each Properties entry becomes its own attribute class
                // named by the dictionary key. It holds one private string field named by the
                // lower-cased VarName, which is set by its only constructor.
                foreach (KeyValuePair<string, RuleInterfaceClass.Property> stringPropertyEntry in ruleClass.Properties)
                {
                    script.AppendLine("\tpublic class " + stringPropertyEntry.Key + " : System.Attribute");
                    script.AppendLine("\t{");
                    script.AppendLine("\t\tprivate string " + stringPropertyEntry.Value.VarName.ToLower() + ";");
                    script.AppendLine("\t\tpublic " + stringPropertyEntry.Key + "(string " + stringPropertyEntry.Value.VarName.ToLower() + ") { this." + stringPropertyEntry.Value.VarName.ToLower() + " = " + stringPropertyEntry.Value.VarName.ToLower() + "; }");
                    script.AppendLine("\t}");
                }
            }


            // List Generation
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                // The wrapper derives from List of the class. AddLocked serializes adds through a
                // per-instance lock object, and the object-list helpers cast each entry, so an
                // entry of another type throws InvalidCastException when the generated code runs.
                script.AppendLine("\tpublic class " + SyntaxHelper.Namespace(compilerType, ruleClassNameSpace) + "List" + className + ": List<" + className + ">");
                script.AppendLine("\t{");
                script.AppendLine("\t\tprivate object _addLock = new object();");
                script.AppendLine("\t\tpublic void AddLocked(object objEntry)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tlock(_addLock)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tthis.Add((" + className + ")objEntry);");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t}");
                script.AppendLine("\t\tpublic static List" + className + " FromObjectList(List<object> objectList)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tList" + className + " newList = new List" + className + "();");
                script.AppendLine("\t\t\tforeach(object objEntry in objectList)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tnewList.Add((" + className + ")objEntry);");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t\treturn newList;");
                script.AppendLine("\t\t}");
                script.AppendLine("\t\tpublic void AddObjectList(List<object> objectList)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tforeach(object objEntry in objectList)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tthis.Add((" + className + ")objEntry);");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t}");
                script.AppendLine("\t\tpublic static object[] ToObjectArray(List<" + className + "> typeList)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tobject[] newArray = new object[typeList.Count];");
                script.AppendLine("\t\t\tfor(int i=0; i<typeList.Count; i++)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tobject objEntry = typeList[i];");
                script.AppendLine("\t\t\t\tnewArray[i] = objEntry;");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t\treturn newArray;");
                script.AppendLine("\t\t}");
                script.AppendLine("\t\tpublic object[] ToObjectArray()");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\treturn List" + className + ".ToObjectArray(this);");
                script.AppendLine("\t\t}");
                script.AppendLine("\t};");
            }

            script.AppendLine("");

            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                script.AppendLine("}");
            }
        }

        /// <summary>
        /// Construct the enumeration.
        /// </summary>
        /// <param name="compilerType"></param>
        /// <param name="script"></param>
        /// <param name="ruleEnum"></param>
        /// <param name="usingNamespaces"></param>
        public static void EnumBuilder(EnumCodeDomCompiler compilerType, StringBuilder script, RuleInterfaceEnum ruleEnum, List<string> usingNamespaces)
        {
            if (ruleEnum == null)
            {
                return;
            }

            // Both names hold the same TypeName: the JScript form uses enumName, and the C# enum
            // and its List wrapper use bareEnumName.
            string enumName = ruleEnum.TypeName;
            string bareEnumName = ruleEnum.TypeName;

            string ruleClassNameSpace = "Scripting";
            if (!string.IsNullOrEmpty(ruleEnum.Namespace))
            {
                ruleClassNameSpace = ruleEnum.Namespace;
            }

            // For compiler options other than C# and JScript, no header, entries or footer are
            // written; only the blank lines are appended.
            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                script.AppendLine("namespace " + ruleClassNameSpace);
                script.AppendLine("{");
                script.AppendLine("\tpublic enum " + SyntaxHelper.Namespace(compilerType, ruleClassNameSpace) + bareEnumName);
                script.AppendLine("\t{");
            }
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                script.AppendLine(enumName + " = [");
            }

            // Values and descriptions are paired by position through ElementAt, so
            // EnumDescriptions must hold at least as many entries as EnumValues, in matching
            // order; otherwise ElementAt throws ArgumentOutOfRangeException.
            for (int index = 0; index < ruleEnum.EnumValues.Count; index++)
            {
                var enumEntry = ruleEnum.EnumValues.ElementAt(index);
                var name = enumEntry.Key;
                var enumValue = enumEntry.Value.ToString();
                var enumDescEntry = ruleEnum.EnumDescriptions.ElementAt(index);
                var comment = TrimString(enumDescEntry.Value);

                if (compilerType == EnumCodeDomCompiler.CSharp)
                {
                    // The comment line is written even when the description is empty, which gives
                    // a bare //.
                    script.AppendLine("\t\t//" + comment);
                    script.AppendLine("\t\t" + name + " = " + enumValue + ",");
                }
                else if (compilerType == EnumCodeDomCompiler.JScript)
                {
                    // Backslashes are escaped before quotes so the backslashes added for quotes
                    // are not doubled: a"b becomes a\"b, whereas the other order would give a\\"b
                    // and end the string at the quote.
                    comment = comment.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    // Every entry except the last ends with a comma, so the array literal has no
                    // trailing comma; each comment is also followed by one space inside its
                    // quotes.
                    if (index != ruleEnum.EnumValues.Count - 1)
                        script.AppendLine("         Entry(\"" + name + "\", " + enumValue + ", \"" + comment + " \"),");
                    else
                        script.AppendLine("         Entry(\"" + name + "\", " + enumValue + ", \"" + comment + " \")");
                }
            }

            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                script.AppendLine("\t};");
            }
            else if (compilerType == EnumCodeDomCompiler.JScript)
            {
                script.AppendLine("];");
            }

            script.AppendLine("");

            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                // The enum's List wrapper has only FromObjectList, which casts each object to the
                // enum type as it copies it.
                script.AppendLine("\tpublic class " + SyntaxHelper.Namespace(compilerType, ruleClassNameSpace) + "List" + bareEnumName + ": List<" + bareEnumName + ">");
                script.AppendLine("\t{");
                script.AppendLine("\t\tpublic static List" + bareEnumName + " FromObjectList(List<object> objectList)");
                script.AppendLine("\t\t{");
                script.AppendLine("\t\t\tList" + bareEnumName + " newList = new List" + bareEnumName + "();");
                script.AppendLine("\t\t\tforeach(object objEntry in objectList)");
                script.AppendLine("\t\t\t{");
                script.AppendLine("\t\t\t\tnewList.Add((" + bareEnumName + ")objEntry);");
                script.AppendLine("\t\t\t}");
                script.AppendLine("\t\t\treturn newList;");
                script.AppendLine("\t\t}");
                script.AppendLine("\t};");
            }

            script.AppendLine("");

            if (compilerType == EnumCodeDomCompiler.CSharp)
            {
                script.AppendLine("}");
            }
        }

        /// <summary>
        /// TrimString.
        /// </summary>
        /// <param name="strToken"></param>
        /// <returns></returns>
        private static string TrimString(string strToken)
        {
            // Null and empty input is returned unchanged, so callers can still receive null.
            if (strToken == null)
            {
                return strToken;
            }

            if (strToken.Length <= 0)
            {
                return strToken;
            }

            char[] charArray = strToken.ToCharArray();
            // Carriage returns, line feeds and tabs become spaces before the outer spaces are
            // trimmed, so "\tFirst\r\nSecond " becomes "First  Second".
            for (int index = 0; index < charArray.Length; index++)
            {
                if (charArray[index] == '\r' ||
                    charArray[index] == '\n' ||
                    charArray[index] == '\t')
                {
                    charArray[index] = ' ';
                }
            }

            strToken = new string(charArray);
            strToken = strToken.TrimStart(" ".ToCharArray());
            strToken = strToken.TrimEnd(" ".ToCharArray());

            return strToken;
        }
    }
}
