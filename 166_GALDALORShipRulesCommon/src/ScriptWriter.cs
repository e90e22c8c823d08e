using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GALDALOR.ShipRules.Common
{
    public class ScriptWriter
    {
        /**
         * This method will write the header of the script
         * 
         * @param writer:       The StreamWriter writing to the file
         * @param scriptFile:   The file the executed script is written to
         * @param description:  The description written at the top of the script
         * */
        public static void WriteHeader(StreamWriter writer, string scriptFile, string description)
        {
            writer.WriteLine("// " + description);
            writer.WriteLine("// " + scriptFile);
        }

        /**
         * A method to write out the rulebasePath
         * 
         * @param writer:           the StreamWriter writing to the script file
         * @param rulebasePath:     the specific path to the rulebasesFile
         * @param bExportTestData:  boolean to signal that the rulebasePath is written without being commented out
         * */
        public static void WriteRulebasePath(StreamWriter writer, string rulebasePath, bool bExportTestData)
        {
            // Generated scripts use forward slashes, so Windows paths are converted.
            var tmp = TurnBackSlash(rulebasePath);
            // Unless test data is exported, the RulebasePath line is written commented out.
            var comment = "//";
            if (bExportTestData)
                comment = "";

            writer.WriteLine(comment + " RulebasePath = \"" + tmp + "\";");
            writer.WriteLine();
        }

        /** 
         * This method will write the references to the script file
         * 
         * @param writer:           The StreamWriter writing to the script file
         * @param client:           The RuleServiceClient the task is running on
         * */
        public static void WriteLoadAssemblies(StreamWriter writer, RuleServiceClient client)
        {
            writer.WriteLine();
            writer.WriteLine("// Loading all references");
            var references = client.GetReferences();
            foreach (string reference in references)
            {
                writer.WriteLine("LoadAssembly(\"" + reference + "\");");
            }
            // Adds the external interfaces assembly only if it exists and is not already listed.
            // It is referenced by file name only, not by full path.
            if (client.RuleService.AreInterfacesExternal && File.Exists(client.RuleService.ExternalInterfasesAssembly)
                 && !references.Contains(client.RuleService.ExternalInterfasesAssembly))
                writer.WriteLine("LoadAssembly(\"" + Path.GetFileName(client.RuleService.ExternalInterfasesAssembly) + "\");");

            writer.WriteLine();
        }

        /**
         * This method will write the usings to the script file
         * 
         * @param writer:           The StreamWriter writing to the script file
         * @param client:           The RuleServiceClient the task is running on
         * */
        public static void WriteUsing(StreamWriter writer, RuleServiceClient client)
        {
            writer.WriteLine();
            writer.WriteLine("// Define namespaces");
            foreach (string usings in client.GetNamespaces())
            {
                writer.WriteLine("Using(\"" + usings + "\");");
            }

            writer.WriteLine();
        }


        /**
         * This method will write the loadInterface parameters to the script file
         * 
         * @param writer:           The StreamWriter writing to the script file
         * @param fileNameParam:    The interface file, relative to the rulebase path
         * */
        public static void WriteLoadInterface(StreamWriter writer, string fileNameParam)
        {
            var tmp = TurnBackSlash(fileNameParam);

            writer.WriteLine("Service.LoadInterface(RulebasePath + \"/" + tmp + "\");");
        }

        /**
         * This method will write the loadRuleBase parameters to the script file
         * 
         * @param writer:            The StreamWriter writing to the script file
         * @param rulebaseFileParam: The rulebase file, relative to the rulebase path
         * @param className:         The class name of the rulebase
         * */
        public static void WriteLoadRuleBase(StreamWriter writer, string rulebaseFileParam, string className)
        {
            // Files ending in "jsx" load as rule scripts; any other extension loads as a rulebase.
            var fileName = TurnBackSlash(rulebaseFileParam);
            if(fileName.EndsWith("jsx"))
            {
                writer.WriteLine("Service.LoadRuleScript(RulebasePath + \"/" + fileName + "\", \"" + className + "\");");
            }
            else
            {
                writer.WriteLine("Service.LoadRulebase(RulebasePath + \"/" + fileName + "\", \"" + className + "\");");
            }
        }

        /**
         * This method will write the loadTable parameters to the script file
         * 
         * @param writer:           The StreamWriter writing to the script file
         * @param tableNameParam:   The table file, relative to the rulebase path
         * @param ruleClassName:    The rule class name of the table
         * */
        public static void WriteLoadTable(StreamWriter writer, string tableNameParam, string ruleClassName)
        {
            var fileName = TurnBackSlash(tableNameParam);

            writer.WriteLine("Service.LoadTable(RulebasePath + \"/" + fileName + "\", \"" + ruleClassName + "\");");
        }

        /**
         * This method will write the task parameters to the script file
         * 
         * @param writer:                The StreamWriter writing to the script file
         * @param projectDirectory:      The absolute path to the project file
         * @param exportPath:            The directory where the script file is written to
         * @param taskModelScriptParam:  The script file
         * @param ruleBasePathName:      The rulebase folder name below "Rulebase"
         * */
        public static void WriteLoadTaskScript(StreamWriter writer, string projectDirectory, string exportPath, string taskModelScriptParam, string ruleBasePathName)
        {
            string diff;
            // Makes the export path relative to the project directory. Remove assumes the match
            // starts at index 0; a match found later in the path would cut the wrong characters.
            if (exportPath.IndexOf(projectDirectory, 0, StringComparison.OrdinalIgnoreCase) != -1)
            {
                diff = exportPath.Remove(0, projectDirectory.Length);
            }
            else
            {
                // Otherwise it makes the path relative to "<prefix>/Rulebase/<ruleBasePathName>",
                // e.g. "C:/x/Rulebase/Ship/tasks" gives "/tasks". If neither prefix applies, the
                // full export path is kept.
                int index = exportPath.IndexOf("Rulebase", StringComparison.OrdinalIgnoreCase);
                if (index != -1)
                {
                    string substring = exportPath.Substring(0, index);
                    substring = Path.Combine(substring, "Rulebase", ruleBasePathName);
                    if (exportPath.IndexOf(substring, 0, StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        diff = exportPath.Remove(0, substring.Length);
                    }
                    else
                    {
                        diff = exportPath;
                    }
                }
                else
                {
                    diff = exportPath;
                }
            }
            //remove backslash or forwardslash from absolute folder path
            var tmpPath = Path.Combine(diff, taskModelScriptParam);
            // Leading slashes are trimmed so the path can be appended after "RulebasePath + /"
            // without doubling the separator.
            tmpPath = tmpPath.TrimStart("/\\".ToCharArray());
            //Turn backslash to regular slash
            tmpPath = TurnBackSlash(tmpPath);

            writer.WriteLine("Service.LoadTaskScript(RulebasePath + \"/" + tmpPath + "\");");
        }

        /**
          * A method to change all backslashes to forwardslashes in a given string
          * 
          * @param filePath: A string with 0 to n backslashes
        */
        public static string TurnBackSlash(string filePath)
        {
            // Only backslashes change, one for one, so the length stays the same. An empty string
            // returns an empty string.
            StringBuilder sb = new StringBuilder(filePath);
            for (int i = 0; i < filePath.Length; i++)
            {

                if (filePath[i] == '\\')
                {
                    sb[i] = '/';
                }
            }

            return sb.ToString();
        }
    }
}
