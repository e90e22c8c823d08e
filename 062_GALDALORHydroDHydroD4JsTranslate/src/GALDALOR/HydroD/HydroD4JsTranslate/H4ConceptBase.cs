/*
 * Base for per-concept translators that turn the lines of one concept block into output script
 * text. Each subclass is keyed by its own class name, and its constructor registers
 * TranslateConstructor under that key in LineTranslators. TranslateConceptBlock reads each line as
 * a constructor, a property assignment or a method call, dispatches it to the matching entry, and
 * comments out anything it cannot translate. Static helpers build element-model and combined-model
 * script fragments, parse percentages and value-unit pairs, and record notes in the shared
 * Translator.Workspace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    public abstract class H4ConceptBase
    {
        /// <summary>
        /// If this returns null or empty, the caller writes the original line as a comment instead.
        /// </summary>
        public abstract string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath);

        /// <summary>
        /// Keys are a constructor type, a property name or a method name. Each value takes the
        /// concept name, the data text, the clean script path and the workspace folder path.
        /// </summary>
        protected Dictionary<string, Func<string, string, string, string, string>> LineTranslators
                = new Dictionary<string, Func<string, string, string, string, string>>();

        protected H4ConceptBase()
        {
            // GetType() here returns the derived class, so the key is the subclass name.
            LineTranslators.Add(ConceptType, TranslateConstructor);
        }

        public string ConceptType { get { return GetType().Name; } }

        public static string GetElementModelName(string conceptName)
        {
            return "ElementModel_" + conceptName;
        }

        public static string GetCombinedElementModelName(string conceptName)
        {
            return "CombinedElementModel_" + conceptName;
        }

        public static string TranslatePercentage(string percentage)
        {
            double d = 0;
            // The invariant culture keeps "." as the decimal mark: "12.5" gives "new
            // Fraction(0.125)", and unparseable input gives "new Fraction(0)".
            if (double.TryParse(percentage, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return "new Fraction(" + (d / 100).ToString(CultureInfo.InvariantCulture) + ")";
            }
            else
            {
                return "new Fraction(0)";
            }
        }

        public string TranslateConceptBlock(ConceptBlock block, string cleanJsFilePath, string workspaceFolderPath)
        {
            var sb = new StringBuilder();

            // Add a seperator
            string conceptName = block.ConceptName;
            sb.AppendLine(ConceptBlock.Seperator);
            sb.AppendLine("// " + ConceptType + " - " + conceptName);

            // Add the translated block
            for (int i = 0; i < block.BlockLines.Count; i++)
            {
                string line = block.BlockLines[i].Trim();
                // Lines that start with "//" are dropped, not copied to the output.
                if (!line.StartsWith("//"))
                {
                    var constructor = new Constructor(line);
                    var property = new Property(conceptName, line);
                    var method = new Method(conceptName, line);

                    string currentConcept = string.Empty;
                    string dataInfo = string.Empty;
                    // The constructor form is tested first, then the property form, then the
                    // method form, and the first match decides the key. A call whose arguments
                    // contain "=" is therefore read as a property assignment.
                    if (constructor.IsValid)
                    {
                        currentConcept = constructor.ConceptType;
                        dataInfo = constructor.ConstructorParameters;
                    }
                    else if (property.IsValid)
                    {
                        currentConcept = property.PropertyName;
                        dataInfo = property.PropertyValue;
                    }
                    else if (method.IsValid)
                    {
                        currentConcept = method.MethodName;
                        dataInfo = method.MethodParameters;
                    }

                    if (!string.IsNullOrEmpty(currentConcept) && LineTranslators.ContainsKey(currentConcept))
                    {
                        var info = LineTranslators[currentConcept].Invoke(conceptName, dataInfo, cleanJsFilePath, workspaceFolderPath);
                        if (!string.IsNullOrEmpty(info))
                        {
                            // This is appended without a newline, so line breaks come only from
                            // the translator's own text.
                            sb.Append(info);
                        }
                        else
                        {
                            sb.AppendLine("// " + line);
                        }
                    }
                    else
                    {
                        sb.AppendLine("// " + line);
                    }
                }
            }

            return sb.ToString();
        }

        protected void AddLimitationInfo(string key, string info)
        {
            // Padding the key to 72 characters lines the notes up in a column; a key longer than
            // that gets no padding.
            Translator.Workspace.FeaturesWithLimitation[key] = key.PadRight(72) + info;
        }

        protected void AddNotSupportedInfo(string key, string info)
        {
            // With no info, the entry is just the key, without padding.
            if (string.IsNullOrEmpty(info))
            {
                Translator.Workspace.FeaturesNotSupported[key] = key;
            }
            else
            {
                Translator.Workspace.FeaturesNotSupported[key] = key.PadRight(72) + info;
            }
        }

        protected static string[] GetParameters(string dataInfo)
        {
            // This is a plain comma split: "a, b,,c" gives "a", " b" and "c". Spaces are kept, and
            // commas inside nested parentheses split too.
            return dataInfo.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string AppendElementModelCreateScripts(StringBuilder sb, string conceptName, string file, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Element model name
            string elementModelName = GetElementModelName(conceptName);

            // File name
            string fileName = file.Substring(1, file.Length - 2);
            // fileName drops the first and last characters of file, such as surrounding quotes, so
            // file needs at least two characters.
            string hydrodFile = Translator.GetTranslatedFilePath(fileName, cleanJsFilePath, workspaceFolderPath);
            
            sb.AppendLine("Models = Reference(\"/Workspace/Models\");");
            sb.AppendLine(elementModelName + " = new ElementModel(Models, \"" + elementModelName + "\");");
            sb.AppendLine(elementModelName + ".FileName = \"" + hydrodFile + "\";");

            Translator.Workspace.AppendElementModelUnits(sb, elementModelName);

            sb.AppendLine("// ");

            // The returned variable name can be passed as elementModel to
            // AppendCombinedElementModelCreateScripts.
            return elementModelName;
        }

        public static string AppendCombinedElementModelCreateScripts(StringBuilder sb, string conceptName, string elementModel, string translation)
        {
            // Combined concept name
            string combinedName = GetCombinedElementModelName(conceptName);

            sb.AppendLine("Models = Reference(\"/Workspace/Models\");");
            sb.AppendLine(combinedName + " = new CombinedElementModel(Models, \"" + combinedName + "\");");
            // Each call reuses the script variables Models and ModelTranslation1, so every
            // combined model's translation is created under the name ModelTranslation1.
            sb.AppendLine(combinedName + ".TopLevelSuperElementNumber = 10;");
            sb.AppendLine("ModelTranslation1 = new ModelTranslation(" + combinedName + ", \"ModelTranslation1\");");
            sb.AppendLine("ModelTranslation1.ElementModel = " + elementModel + ";");
            sb.AppendLine("ModelTranslation1.Translation = " + translation + ";");

            sb.AppendLine("// ");

            return combinedName;
        }

        protected static Tuple<double, string> GetValueUnit(string parameter)
        {
            var temp = parameter.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // The input must be exactly "number unit": "10 m" gives (10, "m"), while "10" or "10 m
            // x" gives (0, empty). An unparseable number keeps the unit with the value 0.
            if (temp.Length != 2)
            {
                return new Tuple<double, string>(0, string.Empty);
            }

            string unit = temp[1].Trim();
            double d = 0;
            double.TryParse(temp[0], NumberStyles.Float, CultureInfo.InvariantCulture, out d);

            return new Tuple<double, string>(d, unit);
        }
    }
}
