/*
 * Converts a version 4 clean JS script into a script of workspace-building statements and reports
 * what could not be carried over. The constructor builds, by reflection, a registry holding one
 * translator object per concept type. Translate splits the file into concept blocks at separator
 * lines, and TranslateConceptBlock runs each block through its registered translator. It wraps the
 * result in a fixed header, a view-setting footer and leading display and unit settings. The
 * static HydroModel and Workspace objects are used by the concept translators while blocks are
 * translated, and their unit settings and feature tables are read afterwards. Static helpers check
 * the file's version header and resolve FEM file paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept;

namespace GALDALOR.HydroD.HydroD4JsTranslate
{
    public class Translator
    {
        public string CleanJsFilePath { get; }
        public string WorkspaceFolderPath { get; }

        /// <summary>
        /// Keyed by each translator's ConceptType; Dictionary.Add throws on a duplicate or null
        /// key, so two concept classes with the same ConceptType make the constructor fail.
        /// </summary>
        public Dictionary<string, H4ConceptBase> ConceptTranslatorDictionary = new Dictionary<string, H4ConceptBase>();

        public Translator(string cleanJsFilePath, string workspaceFolderPath)
        {
            CleanJsFilePath = cleanJsFilePath;
            WorkspaceFolderPath = workspaceFolderPath;

            // IsSubclassOf also accepts indirect subclasses, and Activator.CreateInstance needs a
            // public parameterless constructor on each match.
            var automationClassList = Assembly.GetExecutingAssembly().GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(H4ConceptBase)));

            foreach (var automationClass in automationClassList)
            {
                var instance = (H4ConceptBase)System.Activator.CreateInstance(automationClass);
                /*Key is the HydroD4 concept type*/
                ConceptTranslatorDictionary.Add(instance.ConceptType, instance);
            }
        }

        /// <summary>
        /// Group 1 is the whole version token, group 2 the single-digit major, group 3 the one- or
        /// two-digit minor, group 4 the two digits after the dash and group 5 the start timestamp;
        /// for the token V4.37-10 this gives major 4 and minor 37.
        /// </summary>
        public readonly static Regex CleanJsFileRegex = new Regex(@"^\/\/Exported using: HydroD ([V|D](\d)\.(\d{1,2})-(\d{2})) started (\d{2}-[A-Z][a-z]{2}-\d{4} \d{2}:\d{2}:\d{2})");

        /// <summary>
        /// Builds the output in three parts: a fixed header, the per-block translations and a
        /// view-setting footer. It then prepends the global display and unit lines. It runs after
        /// all blocks have been translated, so the unit and feature state left in Workspace is
        /// complete when it is read here.
        /// </summary>
        private TranslationResult TranslateConceptBlock(IEnumerable<ConceptBlock> conceptBlocks)
        {
            StringBuilder hydroD5Scripts = new StringBuilder();

            /* Workspace logic */
            hydroD5Scripts.AppendLine(@"Workspace = Reference(""/Workspace"");");
            // Every script produced here starts with this same folder set and these default
            // compartment property objects, ahead of any concept output, so concept translations
            // can refer to these variables.
            hydroD5Scripts.AppendLine(@"Environment = new EnvironmentFolder(Workspace, ""Environment"");");
            hydroD5Scripts.AppendLine(@"Properties = new CompartmentPropertiesFolder(Workspace, ""Properties"");");
            hydroD5Scripts.AppendLine(@"StabilityProperties = new StabilityPropertiesFolder(Workspace, ""StabilityProperties"");");
            hydroD5Scripts.AppendLine(@"Models = new ModelsFolder(Workspace, ""Models"");");
            hydroD5Scripts.AppendLine(@"HydroModels = new HydroModelsFolder(Workspace, ""HydroModels"");");
            hydroD5Scripts.AppendLine(@"Rules = new RulesFolder(Workspace, ""Rules"");");
            hydroD5Scripts.AppendLine(@"Plots = new PlotsFolder(Workspace, ""Plots"");");
            hydroD5Scripts.AppendLine(@"Tables = new TablesFolder(Workspace, ""Tables"");");
            hydroD5Scripts.AppendLine(@"Pictures = new PicturesFolder(Workspace, ""Pictures"");");
            hydroD5Scripts.AppendLine(@"Analyses = new AnalysesFolder(Workspace, ""Analyses"");");
            hydroD5Scripts.AppendLine(@"Reports = new ReportsFolder(Workspace, ""Reports"");");
            hydroD5Scripts.AppendLine(@"ViewSettings = new ViewSettingsFolder(Workspace, ""ViewSettings"");");
            hydroD5Scripts.AppendLine(@"Wizards = new WizardsFolder(Workspace, ""Wizards"");");
            hydroD5Scripts.AppendLine(@"//");
            // Properties is re-bound by path before the four default property objects are created
            // under it.
            hydroD5Scripts.AppendLine(@"Properties = Reference(""/Workspace/Properties"");");
            hydroD5Scripts.AppendLine(@"Contents1 = new Contents(Properties, ""Contents1"");");
            hydroD5Scripts.AppendLine(@"FillingFractions1 = new FillingFractions(Properties, ""FillingFractions1"");");
            hydroD5Scripts.AppendLine(@"Permeabilities1 = new Permeabilities(Properties, ""Permeabilities1"");");
            hydroD5Scripts.AppendLine(@"StructureReductions1 = new StructureReductions(Properties, ""StructureReductions1"");");
            hydroD5Scripts.AppendLine(@"//");

            foreach (var conceptBlock in conceptBlocks)
            {
                var concept = conceptBlock.ConceptType;
                string translatedText;

                // Concept types with no registered translator are not dropped; they fall through
                // to the commented copy below.
                if (ConceptTranslatorDictionary.ContainsKey(concept))
                {
                    translatedText = ConceptTranslatorDictionary[concept].TranslateConceptBlock(conceptBlock, CleanJsFilePath, WorkspaceFolderPath);
                }
                else
                {
                    /* For unknown concepts just print the clean-js-code */
                    StringBuilder commentedBlock = new StringBuilder();
                    // For an unknown concept Foo whose block has two lines, this yields three
                    // comment lines: the notice, then each source line prefixed with "// ".
                    commentedBlock.AppendLine("// " + concept + " is not supported");
                    foreach (var line in conceptBlock.BlockLines)
                    {
                        commentedBlock.AppendLine("// " + line);
                    }
                    translatedText = commentedBlock.ToString();
                }

                // Append rather than AppendLine, because translator output already ends in line
                // breaks.
                hydroD5Scripts.Append(translatedText);
            }

            /* Specifies which properties to show in a view and how */
            hydroD5Scripts.AppendLine(ConceptBlock.Seperator);
            // The footer follows a separator line and creates one view setting that is opened on
            // load.
            hydroD5Scripts.AppendLine("// ViewSettings - ViewSetting1");
            hydroD5Scripts.AppendLine(@"ViewSettings = Reference(""/Workspace/ViewSettings"");");
            hydroD5Scripts.AppendLine(@"ViewSetting1 = new ViewSetting(ViewSettings, ""ViewSetting1"");");
            hydroD5Scripts.AppendLine(@"ViewSetting1.OpenWhenLoaded = true;");
            hydroD5Scripts.AppendLine(@"HydroViewSetting1 = new HydroViewSetting(ViewSetting1, ""HydroViewSetting1"");");


            /*Show values in global Scripts*/
            StringBuilder globalScripts = new StringBuilder();
            // Built separately, then placed before the body at the end, so display precision and
            // units are set before any concept statement.
            globalScripts.AppendLine("//");
            globalScripts.AppendLine("Workspace.ShowScientificNotationGreaterThanOrEqualTo = 100000;");
            globalScripts.AppendLine("Workspace.NumberOfDigits = 5;");
            globalScripts.AppendLine("Workspace.ShowScientificNotationLessThan = 0.1;");
            // Falls back to m and kg when no unit was recorded in Workspace during translation.
            if (string.IsNullOrEmpty(Workspace.LengthUnit))
            {
                globalScripts.AppendLine("Workspace.LengthUnit = \"m\";");
            }
            else
            {
                globalScripts.AppendLine("Workspace.LengthUnit = \"" + Workspace.LengthUnit + "\";");
            }
            if (string.IsNullOrEmpty(Workspace.MassUnit))
            {
                globalScripts.AppendLine("Workspace.MassUnit = \"kg\";");
            }
            else
            {
                globalScripts.AppendLine("Workspace.MassUnit = \"" + Workspace.MassUnit + "\";");
            }
            globalScripts.AppendLine("//");

            // Plain text lines for the caller: a not-supported table, a limitations table and a
            // unit-combination warning, each included only when its condition holds.
            List<string> limitationInfo = new List<string>();
            if (Workspace.FeaturesNotSupported.Count > 0)
            {
                limitationInfo.Add("Translation of the following specified features is NOT supported:");
                limitationInfo.Add("");
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                limitationInfo.Add("Feature                                                                 Note");
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                // Entries are sorted by their text, so the report order does not depend on the
                // order in which the concepts were translated.
                foreach (var n in Workspace.FeaturesNotSupported.Values.OrderBy(x => x))
                    {
                        limitationInfo.Add(n);
                    }
                
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                limitationInfo.Add("");
                limitationInfo.Add("");
            }
            if (Workspace.FeaturesWithLimitation.Count > 0)
            {
                limitationInfo.Add("Translation of the following specified features has limitations:");
                limitationInfo.Add("");
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                limitationInfo.Add("Feature                                                                 Note");
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                foreach (var n in Workspace.FeaturesWithLimitation.Values.OrderBy(x => x))
                    {
                        limitationInfo.Add(n);
                    }
                limitationInfo.Add("-----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
            }

            // This warning is added when the recorded unit combination is flagged unsupported, and
            // the same flag is passed on as AreInputUnitsSupported.
            if (!Workspace.IsInputUnitSupported)
            {
                limitationInfo.Add("");
                limitationInfo.Add("The specified combination of input units for Length,Force and Mass is not supported. The translated js-file is not valid, and reading the file will result in an empty workspace.\r\nCombinations of units supported are: Length,Force,Mass = m,N,kg : m,kN,tonne : mm,N,tonne : ft,lbf,slug : ft,lbf,lb : ft,kipf,kips : in,lbf,lb : in,kipf,kips");
            }

            // globalScripts goes first, so the unit settings come before the header and concept
            // lines.
            var translationResult = new TranslationResult() { HydroD5Scripts = globalScripts.ToString() + hydroD5Scripts.ToString(), LimitationInfo = limitationInfo, 
                                                              AreInputUnitsSupported=Workspace.IsInputUnitSupported, InputUnitsInfo=Workspace.InputUnitInformation};

            return translationResult;
        }

        /// <summary>
        /// Static, so every Translator instance and every concept translator reaches the same
        /// HydroModel and Workspace through Translator.HydroModel and Translator.Workspace.
        /// </summary>
        public static HydroModelIntermediateData HydroModel = new HydroModelIntermediateData();
        public static WorkspaceIntermediateData Workspace = new WorkspaceIntermediateData();

        /// <summary>
        /// Reads the whole clean JS file into concept blocks, translates them and attaches a note
        /// naming the source file. Any exception, including one from a concept translator, is
        /// caught and returned as a result with only ErrorMessage set.
        /// </summary>
        public TranslationResult Translate()
        {
            try
            {
                // Replaced with a fresh object so that units and feature notes from an earlier run
                // do not leak into this report.
                Workspace = new WorkspaceIntermediateData();

                var conceptBlocks = new List<ConceptBlock>();
                StringBuilder fileLocation = new StringBuilder();
                using (var reader = new StreamReader(CleanJsFilePath))
                {
                    var conceptBlock = new List<string>();
                    // True only until the first line is read, so the version note is built once,
                    // from the file's first line.
                    bool exportLineMissing = true;
                    while (!reader.EndOfStream)
                    {
                        var line = reader.ReadLine();
                        if (exportLineMissing)
                        {
                            // The match is not checked; if the first line is not an export header,
                            // the version text in the note is empty.
                            string hydroDVersion = CleanJsFileRegex.Match(line).Groups[1].Value; // V4.37-10
                            fileLocation.AppendLine();
                            fileLocation.Append("Workspace is created from clean JS file of HydroD " + hydroDVersion + ": " + CleanJsFilePath);
                            exportLineMissing = false;
                        }
                        // Contains is used, so a separator anywhere in a line closes the current
                        // block, and back-to-back separators add no empty block.
                        if (line.Contains(ConceptBlock.Seperator))
                        {
                            if (conceptBlock.Count > 0)
                            {
                                var cBlock = new ConceptBlock(conceptBlock);
                                conceptBlocks.Add(cBlock);
                            }
                            conceptBlock = new List<string>();
                        }
                        else if (!line.Contains(@"//") && line.Trim().Length != 0)
                        {
                            conceptBlock.Add(line);
                        }
                    }
                    // Lines after the last separator would otherwise be lost, because blocks are
                    // only closed when a separator is read.
                    if (conceptBlock.Count > 0) { conceptBlocks.Add(new ConceptBlock(conceptBlock)); }
                }
                var translationResult = TranslateConceptBlock(conceptBlocks);
                translationResult.FileLocationInfo = fileLocation.ToString();
                return translationResult;
            }
            catch (Exception e)
            {
                // The exception text includes its stack trace, and no scripts or limitation info
                // are set.
                var translationResult = new TranslationResult() { ErrorMessage=e.ToString()};
                return translationResult;
            }

        }

        /// <summary>
        /// Checks for supported HydroD4 clean js files with version >= 4.10
        /// </summary>
        public static bool IsSupportedHydroD4CleanJsFile(string filePath)
        {
            try
            {
                // ReadLines reads lazily, so only the first line is loaded; First throws on an
                // empty file and a missing file throws too, and both cases return false. V4.10
                // passes, V4.9 does not.
                var jsVersion = GetHydroD4JsVersion(File.ReadLines(filePath).First());
                if (jsVersion.Item1 == 4 && jsVersion.Item2 >= 10)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Checks for unsupported HydroD4 clean js files with version < 4.10
        /// </summary>
        public static bool IsNotSupportedHydroD4CleanJsFile(string filePath)
        {
            try
            {
                // The numeric comparison puts 4.9 below 4.10, so that file counts as unsupported.
                var jsVersion = GetHydroD4JsVersion(File.ReadLines(filePath).First());
                if (jsVersion.Item1 == 4 && jsVersion.Item2 < 10)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Get the HydroD4 js version from the first line "//Exported using"
        /// </summary>
        public static Tuple<int, int> GetHydroD4JsVersion(string firstLine)
        {
            // Every failure path returns (0, 0), and a major of 0 satisfies neither support check,
            // so a file without a readable header is neither supported nor reported as
            // unsupported.
            if (string.IsNullOrEmpty(firstLine)) { return new Tuple<int, int>(0, 0); }

            Match pMatch = CleanJsFileRegex.Match(firstLine);

            int major, minor;

            if (pMatch.Success)
            {
                // minor is parsed as an integer, so a minor of 5 and a minor of 05 both give 5.
                var majorString = pMatch.Groups[2].Value;
                var minorString = pMatch.Groups[3].Value;
                minor = 0;
                try
                {
                    major = int.Parse(majorString);
                    minor = int.Parse(minorString);
                    return new Tuple<int, int>(major, minor);
                }
                catch (Exception)
                {
                    return new Tuple<int, int>(0, 0);
                }
            }
            else { return new Tuple<int, int>(0, 0); }
        }

        /// <summary>
        /// See http://stackoverflow.com/questions/1266674/how-can-i-test-if-a-path-is-absolute-and-un-cross-platform
        /// A path can start with a letter followed by a ':' in Windows
        /// </summary>
        private static bool IsAbsolutePath(string path)
        {
            // Only a drive letter, a colon and a backslash count as absolute; a UNC path or a path
            // starting with a single separator is treated as relative.
            Regex beginsWithALetterAndColon = new Regex("^[a-zA-Z]:\\\\.*");
            return beginsWithALetterAndColon.Match(path).Success;
        }

        public static GALDALOR.Sesam.Commons.ElementModel.SuperElementModel GetModel(string jsFemPath, string cleanJsFilePath)
        {

            try
            {
                // CodeBase is a URI, so its path is unescaped before taking the directory of the
                // running assembly; relative FEM paths are expressed against that directory.
                var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                var path = Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));

                string femFilePath = GetFemFilePath(jsFemPath, cleanJsFilePath, path);

                // Path.Combine returns the second argument unchanged when it is absolute, so an
                // absolute FEM path skips the assembly directory.
                var provider = new GALDALOR.Sesam.Commons.ElementModel.SuperElementProvider(Path.Combine(path, femFilePath));
                var seModel = GALDALOR.Sesam.Commons.ElementModel.SuperElementModel.Load(provider);
                return seModel;
            }
            catch (Exception e)
            {
                // Failures are only traced, and the caller gets null instead of an exception.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Get path relative to the target directory if it is relative
        /// </summary>
        private static string GetFemFilePath(string jsFemPath, string cleanJsFilePath, string targetDir)
        {
            string femFilePath;

            try
            {
                // Converts forward slashes to the platform separator, so that IsAbsolutePath sees
                // C:/a as C:\a on Windows.
                jsFemPath = jsFemPath.Replace('/', Path.DirectorySeparatorChar);

                if (IsAbsolutePath(jsFemPath))
                {
                    femFilePath = jsFemPath;
                }
                else
                {
                    // Uri.MakeRelativeUri treats a last segment without a trailing separator as a
                    // file name, so without this the relative path would be computed from
                    // targetDir's parent.
                    if (!targetDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        targetDir += Path.DirectorySeparatorChar;
                    }
                    // A relative FEM path is resolved against the directory holding the clean JS
                    // file, not against the current directory.
                    var jsFemPathAbsolute = Path.GetFullPath(Path.Combine(new FileInfo(cleanJsFilePath).Directory.FullName, jsFemPath));
                    if (!string.IsNullOrEmpty(targetDir))
                    {
                        Uri jsUri = new Uri(targetDir);
                        Uri fileUri = new Uri(jsFemPathAbsolute);
                        // For targetDir C:\ws\, clean JS file C:\in\a.js and FEM path fem\T1.FEM,
                        // the absolute path is C:\in\fem\T1.FEM and the result is
                        // ..\in\fem\T1.FEM. Unescaping turns %20 back into spaces.
                        femFilePath = Uri.UnescapeDataString(jsUri.MakeRelativeUri(fileUri).ToString().Replace('/', Path.DirectorySeparatorChar));
                    }
                    else
                    {
                        femFilePath = jsFemPathAbsolute;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure returns jsFemPath as it stands at that point, with separators
                // already converted if that step ran.
                femFilePath = jsFemPath;
            }
            return femFilePath;
        }

        /// <summary>
        /// return the FEM filepath
        /// </summary>
        public static string GetTranslatedFilePath(string jsFemPath, string cleanJsFilePath, string workspaceFolderPath)
        {
            string femFilePath=GetFemFilePath(jsFemPath, cleanJsFilePath, workspaceFolderPath);
            
            // Doubles each separator, so ..\in\fem\T1.FEM becomes ..\\in\\fem\\T1.FEM, the form a
            // backslash needs inside a quoted string literal in the generated script.
            return femFilePath.Replace(Path.DirectorySeparatorChar.ToString(), 
                                       Path.DirectorySeparatorChar.ToString() + Path.DirectorySeparatorChar.ToString());
        }
    }
}
